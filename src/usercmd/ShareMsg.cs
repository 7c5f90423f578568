using System;
using ProtoBuf;

// The share screen's message, protobuf-net style.
namespace usercmd
{
    /// <summary>The player's invite rewards: today's and in all (HTTP ShareData).</summary>
    [Serializable, ProtoContract(Name = @"RetShareObject")]
    public class RetShareObject : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, IsRequired = false, Name = @"daynum", DataFormat = DataFormat.TwosComplement)]
        public uint daynum { get; set; }
        [ProtoMember(2, IsRequired = false, Name = @"totalnum", DataFormat = DataFormat.TwosComplement)]
        public uint totalnum { get; set; }
    }
}
