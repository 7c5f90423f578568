/*
 * Declares the protobuf-net contracts for lobby traffic: replies read from HTTP, plus requests
 * sent to and pushes read from the team server. Each class maps field tags to properties; the
 * requests are single-field or single-list messages, and among the replies only the activity list,
 * the red-point push and the team member list nest embedded messages. Lists are get-only and start
 * empty, and strings start as "", so a missing field reads as empty, false or 0 rather than null.
 * Every class implements IExtensible so undeclared tags survive a read.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

// The lobby's messages (HTTP replies and team server requests and pushes), protobuf-net style.
namespace usercmd
{
    /// <summary>The head icons the player may use (HTTP GetIcons).</summary>
    [Serializable, ProtoContract(Name = @"RetGetIcons")]
    public class RetGetIcons : IExtensible
    {
        /// <summary>
        /// Unknown tags read from the reply are kept in this store and written back if the object
        /// is serialized again.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// icons is a repeated uint, one tagged varint per icon unless the sender packs them;
        /// protobuf-net accepts both forms on read.
        /// </summary>
        [ProtoMember(1, Name = @"icons")]
        public List<uint> icons { get; } = new List<uint>();
    }

    /// <summary>The reward of the last unfinished match and what is left to earn (HTTP NotifyMoneyMessage).</summary>
    [Serializable, ProtoContract(Name = @"RetNotifyMoneyMessage")]
    public class RetNotifyMoneyMessage : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// itemnum and leftnum are optional varints: a reply that omits either reads as 0, so "0
        /// earned" and "nothing left" look the same as no data.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"itemnum", DataFormat = DataFormat.TwosComplement)]
        public uint itemnum { get; set; }
        [ProtoMember(2, IsRequired = false, Name = @"leftnum", DataFormat = DataFormat.TwosComplement)]
        public uint leftnum { get; set; }
    }

    /// <summary>The player's achievements; a map unlocks by one of them (HTTP AchievementList).</summary>
    [Serializable, ProtoContract(Name = @"RetAchievementList")]
    public class RetAchievementList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// achlist holds achievement ids as uints; duplicates are kept, since a List does no
        /// deduplication.
        /// </summary>
        [ProtoMember(1, Name = @"achlist")]
        public List<uint> achlist { get; } = new List<uint>();
    }

    /// <summary>Whether the player has a survival match to rejoin, and its scene (HTTP CheckConnect).</summary>
    [Serializable, ProtoContract(Name = @"RetCheckConnect")]
    public class RetCheckConnect : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// The two fields decode independently: absent, NeedConn reads false and Sceneid 0, and a
        /// true NeedConn with no Sceneid gives scene 0.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"NeedConn", DataFormat = DataFormat.Default)]
        public bool NeedConn { get; set; }
        [ProtoMember(2, IsRequired = false, Name = @"Sceneid", DataFormat = DataFormat.TwosComplement)]
        public uint Sceneid { get; set; }
    }

    /// <summary>The team activities with the player's progress (HTTP GetActivityInfos).</summary>
    [Serializable, ProtoContract(Name = @"RetActivityInfos")]
    public class RetActivityInfos : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Each activity arrives as an embedded, length-prefixed ActiviInfo appended to infos in
        /// wire order.
        /// </summary>
        [ProtoMember(1, Name = @"infos")]
        public List<ActiviInfo> infos { get; } = new List<ActiviInfo>();
        /// <summary>One activity: its config id, the progress made and whether its award is claimed.</summary>
        [Serializable, ProtoContract(Name = @"ActiviInfo")]
        public class ActiviInfo : IExtensible
        {
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            /// <summary>
            /// All three fields are optional: an activity with only its Id on the wire reads
            /// Progress 0 and Reward false.
            /// </summary>
            [ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public uint Id { get; set; }
            [ProtoMember(2, IsRequired = false, Name = @"Progress", DataFormat = DataFormat.TwosComplement)]
            public uint Progress { get; set; }
            [ProtoMember(3, IsRequired = false, Name = @"Reward", DataFormat = DataFormat.Default)]
            public bool Reward { get; set; }
        }
    }

    /// <summary>The player's new name, for the team server.</summary>
    [Serializable, ProtoContract(Name = @"ReqRefreshName")]
    public class ReqRefreshName : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Name is a length-prefixed UTF-8 string; an empty name is the property's starting value.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
    }

    /// <summary>Red points pushed by the team server.</summary>
    [Serializable, ProtoContract(Name = @"RetPushMsgCmd")]
    public class RetPushMsgCmd : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Infos is a repeated embedded message, so one push can carry several red points, each
        /// with its own RedType.
        /// </summary>
        [ProtoMember(1, Name = @"Infos")]
        public List<RedPointData> Infos { get; } = new List<RedPointData>();
    }

    /// <summary>One red point: its RedPointType and whether it shows.</summary>
    [Serializable, ProtoContract(Name = @"RedPointData")]
    public class RedPointData : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// RedType is a bare uint, so any value the server sends decodes without error.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"RedType", DataFormat = DataFormat.TwosComplement)]
        public uint RedType { get; set; }
        [ProtoMember(2, IsRequired = false, Name = @"IsShow", DataFormat = DataFormat.Default)]
        public bool IsShow { get; set; }
    }

    /// <summary>The team match the player can rejoin: seconds left (0: none) and its room.</summary>
    [Serializable, ProtoContract(Name = @"RetBReConnect")]
    public class RetBReConnect : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// An absent EndTime reads as 0, the no-match case, so a reply with no fields at all means
        /// nothing to rejoin.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"EndTime", DataFormat = DataFormat.TwosComplement)]
        public uint EndTime { get; set; }
        [ProtoMember(2, IsRequired = false, Name = @"RoomId", DataFormat = DataFormat.TwosComplement)]
        public uint RoomId { get; set; }
    }

    /// <summary>Rejoin a team match's room.</summary>
    [Serializable, ProtoContract(Name = @"ReqJoinTeamGame")]
    public class ReqJoinTeamGame : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// RoomId is tag 1 here but tag 2 in RetBReConnect; copying the value between the two is a
        /// plain property copy, since the tags differ only on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"RoomId", DataFormat = DataFormat.TwosComplement)]
        public uint RoomId { get; set; }
    }

    /// <summary>A leader invites players into the team.</summary>
    [Serializable, ProtoContract(Name = @"ReqTeamInvite")]
    public class ReqTeamInvite : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Ids lists every player to invite in one message, each a ulong varint; an empty list
        /// writes no bytes for the field.
        /// </summary>
        [ProtoMember(1, Name = @"Ids")]
        public List<ulong> Ids { get; } = new List<ulong>();
    }

    /// <summary>An invite pushed to the invited player: the leader and the inviter's name.</summary>
    [Serializable, ProtoContract(Name = @"RetTeamInvite")]
    public class RetTeamInvite : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, IsRequired = false, Name = @"LeaderId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaderId { get; set; }
        /// <summary>
        /// InvName, at tag 2, starts as "", so an invite without a name reads as empty text.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"InvName", DataFormat = DataFormat.Default)]
        public string InvName { get; set; } = "";
    }

    /// <summary>Join the team led by LeaderId.</summary>
    [Serializable, ProtoContract(Name = @"ReqJoinUserTeam")]
    public class ReqJoinUserTeam : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// LeaderId is a 64-bit varint: since the type is ulong, an id of 2^63 or more still fits
        /// and takes ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"LeaderId", DataFormat = DataFormat.TwosComplement)]
        public ulong LeaderId { get; set; }
    }

    /// <summary>A team server error code.</summary>
    [Serializable, ProtoContract(Name = @"RetErrorCmd")]
    public class RetErrorCmd : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// RetCode is a bare uint; an absent one reads as 0.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
        public uint RetCode { get; set; }
    }

    /// <summary>The members of the player's team.</summary>
    [Serializable, ProtoContract(Name = @"RetTeamInviteList")]
    public class RetTeamInviteList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Each member is an embedded MemberData appended in wire order; which one leads is marked
        /// per member by IsLeader, not by position.
        /// </summary>
        [ProtoMember(1, Name = @"Players")]
        public List<MemberData> Players { get; } = new List<MemberData>();
        /// <summary>One member.</summary>
        [Serializable, ProtoContract(Name = @"MemberData")]
        public class MemberData : IExtensible
        {
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            [ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            /// <summary>
            /// IsLeader defaults to false when absent, so if no member sends it, no member is
            /// flagged as leader.
            /// </summary>
            [ProtoMember(2, IsRequired = false, Name = @"IsLeader", DataFormat = DataFormat.Default)]
            public bool IsLeader { get; set; }
            [ProtoMember(3, IsRequired = false, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(4, IsRequired = false, Name = @"Name", DataFormat = DataFormat.Default)]
            public string Name { get; set; } = "";
            [ProtoMember(5, IsRequired = false, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public uint Sex { get; set; }
            /// <summary>
            /// Icon, Level and Scores are uint varints: each value up to 127 takes one byte, and
            /// values from 128 to 16383 take two.
            /// </summary>
            [ProtoMember(6, IsRequired = false, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(7, IsRequired = false, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public uint Level { get; set; }
            [ProtoMember(8, IsRequired = false, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public uint Scores { get; set; }
        }
    }

    /// <summary>The team match's room server address and key.</summary>
    [Serializable, ProtoContract(Name = @"RetStartGame")]
    public class RetStartGame : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Address and Key are length-prefixed strings that both start as "", so a reply missing
        /// either reads as empty text rather than null.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"Address", DataFormat = DataFormat.Default)]
        public string Address { get; set; } = "";
        [ProtoMember(2, IsRequired = false, Name = @"Key", DataFormat = DataFormat.Default)]
        public string Key { get; set; } = "";
    }
}
