/*
 * Declares the protobuf-net contract for the fans list reply: a RetFansList wraps a repeated
 * FanUser, each sent as an embedded message, and reading appends every fan to the Players list in
 * wire order.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

// The friend screen's messages, protobuf-net style.
namespace usercmd
{
    /// <summary>The player's fans over the asked range, newest first (HTTP FansList).</summary>
    [Serializable, ProtoContract(Name = @"RetFansList")]
    public class RetFansList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, Name = @"Players")]
        public List<FanUser> Players { get; } = new List<FanUser>();

        /// <summary>One fan: who, their state and counts, whether not listed before, the relation (FriendLevel).</summary>
        [Serializable, ProtoContract(Name = @"FanUser")]
        public class FanUser : IExtensible
        {
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            /// <summary>
            /// Id and Account are IsRequired, so protobuf-net writes them even when Id is 0 or
            /// Account is empty, unlike the optional fields after them.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(2, IsRequired = true, Name = @"Account")]
            public string Account { get; set; } = "";
            [ProtoMember(3, IsRequired = false, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            /// <summary>
            /// State is a uint varint with no enum type, so any value the server sends is kept as
            /// is; absent, it reads as 0.
            /// </summary>
            [ProtoMember(4, IsRequired = false, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public uint State { get; set; }
            [ProtoMember(5, IsRequired = false, Name = @"Follows", DataFormat = DataFormat.TwosComplement)]
            public uint Follows { get; set; }
            [ProtoMember(6, IsRequired = false, Name = @"Fans", DataFormat = DataFormat.TwosComplement)]
            public uint Fans { get; set; }
            /// <summary>
            /// IsNew and RelType are plain uint varints rather than a bool and an enum; an absent
            /// one reads as 0.
            /// </summary>
            [ProtoMember(7, IsRequired = false, Name = @"IsNew", DataFormat = DataFormat.TwosComplement)]
            public uint IsNew { get; set; }
            [ProtoMember(8, IsRequired = false, Name = @"RelType", DataFormat = DataFormat.TwosComplement)]
            public uint RelType { get; set; }
        }
    }
}
