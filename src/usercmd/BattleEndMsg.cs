using System;
using System.Collections.Generic;
using ProtoBuf;

// The room server's end of a match (MsgTypeCmd.EndRoom), protobuf-net style.
namespace usercmd
{
    /// <summary>The end of the room's match: the receiver's own result and every player's, in rank order.</summary>
    [Serializable, ProtoContract(Name = @"MsgEndRoom")]
    public class MsgEndRoom : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, IsRequired = false, Name = @"UserSelf")]
        public EndPlayer UserSelf { get; set; }
        [ProtoMember(2, Name = @"players")]
        public List<EndPlayer> players { get; } = new List<EndPlayer>();
    }

    /// <summary>
    /// One player's result: who (UName is the account), the animal, score and rank, whether the
    /// receiver follows them, and the fruit earned (-1: the day's reward cap was reached).
    /// </summary>
    [Serializable, ProtoContract(Name = @"EndPlayer")]
    public class EndPlayer : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        [ProtoMember(2, IsRequired = false, Name = @"Name")]
        public string Name { get; set; } = "";
        [ProtoMember(3, IsRequired = false, Name = @"UName")]
        public string UName { get; set; } = "";
        [ProtoMember(4, IsRequired = false, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        [ProtoMember(5, IsRequired = false, Name = @"AnimalId", DataFormat = DataFormat.TwosComplement)]
        public uint AnimalId { get; set; }
        [ProtoMember(6, IsRequired = false, Name = @"Score", DataFormat = DataFormat.TwosComplement)]
        public uint Score { get; set; }
        [ProtoMember(7, IsRequired = false, Name = @"Rank", DataFormat = DataFormat.TwosComplement)]
        public uint Rank { get; set; }
        [ProtoMember(8, IsRequired = false, Name = @"IsFollow")]
        public bool IsFollow { get; set; }
        [ProtoMember(9, IsRequired = false, Name = @"KillNum", DataFormat = DataFormat.TwosComplement)]
        public uint KillNum { get; set; }
        [ProtoMember(10, IsRequired = false, Name = @"AddMoney", DataFormat = DataFormat.ZigZag)]
        public int AddMoney { get; set; }
    }
}
