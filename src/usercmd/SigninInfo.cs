using System;
using System.Collections.Generic;
using ProtoBuf;

namespace usercmd
{
    /// <summary>
    /// A month's sign-in (HTTP GetSignin, AddSignin and RecvSReward replies): the signed count, one
    /// entry per day of the month (above 0 when signed) and the claimed 7, 14 and 28-day bonuses.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SigninInfo")]
    public class SigninInfo : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, IsRequired = false, Name = @"SigninNum", DataFormat = DataFormat.TwosComplement)]
        public uint SigninNum { get; set; }
        [ProtoMember(2, Name = @"CurDays")]
        public List<uint> CurDays { get; } = new List<uint>();
        [ProtoMember(3, IsRequired = false, Name = @"Day7Award", DataFormat = DataFormat.Default)]
        public bool Day7Award { get; set; }
        [ProtoMember(4, IsRequired = false, Name = @"Day14Award", DataFormat = DataFormat.Default)]
        public bool Day14Award { get; set; }
        [ProtoMember(5, IsRequired = false, Name = @"Day28Award", DataFormat = DataFormat.Default)]
        public bool Day28Award { get; set; }
    }
}
