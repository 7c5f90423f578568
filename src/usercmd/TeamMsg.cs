/*
 * Defines the team panel's protobuf-net messages for the team server: requests and replies for
 * creating, ending, renaming, kicking and opening a team, plus reply types with nested row classes
 * for waiting teams, online friends, nearby players and past members. Every class keeps fields it
 * does not declare in an extension object created on demand. The empty classes decode only into
 * that store. Request and reply pairs such as kick and choose-sync use the same tag and type, so
 * the reply carries back a value of the same shape.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

// The team panel's messages (team server requests and replies), protobuf-net style.
namespace usercmd
{
    /// <summary>The player leads a new team (or keeps the one they are in).</summary>
    [Serializable, ProtoContract(Name = @"RetCreateTeam")]
    public class RetCreateTeam : IExtensible
    {
        /// <summary>
        /// With no fields declared, any payload the server adds to this reply is held only in the
        /// extension object.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>The leader ended the team.</summary>
    [Serializable, ProtoContract(Name = @"RetDissolveTeam")]
    public class RetDissolveTeam : IExtensible
    {
        /// <summary>
        /// Like RetCreateTeam, this reply has no declared fields, so its bytes decode into the
        /// extension store only.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>The player's new name, from the team panel.</summary>
    [Serializable, ProtoContract(Name = @"ReqChangeName")]
    public class ReqChangeName : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// The name is sent as a length-prefixed UTF-8 string at tag 1; nothing in this class
        /// checks its length or content.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"Name", DataFormat = DataFormat.Default)]
        public string Name { get; set; } = "";
    }

    /// <summary>The new name is kept.</summary>
    [Serializable, ProtoContract(Name = @"RetChangeName")]
    public class RetChangeName : IExtensible
    {
        /// <summary>
        /// This reply does not echo the name back; the name the panel shows has to come from what
        /// was sent in ReqChangeName.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>The leader puts a member out of the team.</summary>
    [Serializable, ProtoContract(Name = @"ReqTeamKickUser")]
    public class ReqTeamKickUser : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// The member's id is 64-bit, the same width as the player ids in the list rows below, and
        /// RetTeamKickUser carries an id at the same tag 1 with the same type.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
    }

    /// <summary>The member put out of the team.</summary>
    [Serializable, ProtoContract(Name = @"RetTeamKickUser")]
    public class RetTeamKickUser : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Matches the request's tag and type, so an id taken from the request and one decoded from
        /// this reply compare directly.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
    }

    /// <summary>Whether the leader's team is open to players joining from the waiting list.</summary>
    [Serializable, ProtoContract(Name = @"ReqChooseSyncTeam")]
    public class ReqChooseSyncTeam : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// The bool travels as a varint of 1 or 0, and an unset field reads as false.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"ChooseType", DataFormat = DataFormat.Default)]
        public bool ChooseType { get; set; }
    }

    /// <summary>Whether the leader's team is open to joining, as chosen.</summary>
    [Serializable, ProtoContract(Name = @"RetChooseSyncTeam")]
    public class RetChooseSyncTeam : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// The reply carries the setting at the same tag and type as the request, so the value
        /// decoded here is the one the server reports.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"ChooseType", DataFormat = DataFormat.Default)]
        public bool ChooseType { get; set; }
    }

    /// <summary>The open teams waiting for players.</summary>
    [Serializable, ProtoContract(Name = @"RetWaitTeamList")]
    public class RetWaitTeamList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Each team is its own length-delimited entry under tag 1, appended in the order received;
        /// an empty list means the server listed no team.
        /// </summary>
        [ProtoMember(1, Name = @"Waitlist")]
        public List<TeamData> Waitlist { get; } = new List<TeamData>();
        /// <summary>One team: its leader's id and details, and its member count.</summary>
        [Serializable, ProtoContract(Name = @"TeamData")]
        public class TeamData : IExtensible
        {
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            /// <summary>
            /// TId is the 64-bit id that tells the rows apart; no separate team number is carried
            /// in this row.
            /// </summary>
            [ProtoMember(1, IsRequired = false, Name = @"TId", DataFormat = DataFormat.TwosComplement)]
            public ulong TId { get; set; }
            [ProtoMember(2, IsRequired = false, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            /// <summary>
            /// MemNum is an unsigned count, and this message sets no upper limit on it.
            /// </summary>
            [ProtoMember(3, IsRequired = false, Name = @"MemNum", DataFormat = DataFormat.TwosComplement)]
            public uint MemNum { get; set; }
            [ProtoMember(4, IsRequired = false, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public uint Sex { get; set; }
            [ProtoMember(5, IsRequired = false, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public uint Level { get; set; }
            [ProtoMember(6, IsRequired = false, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public uint Scores { get; set; }
            /// <summary>
            /// Icon sits at tag 7 in this row but at tag 3 in the friend, nearby and member rows
            /// below, so TeamData cannot stand in for those types on the wire.
            /// </summary>
            [ProtoMember(7, IsRequired = false, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
        }
    }

    /// <summary>The player's friends online, to invite into the team.</summary>
    [Serializable, ProtoContract(Name = @"RetOnlineFriendList")]
    public class RetOnlineFriendList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Friends arrive as repeated entries under tag 1 in the server's order and are appended in
        /// place to the getter-only list.
        /// </summary>
        [ProtoMember(1, Name = @"Players")]
        public List<FriendData> Players { get; } = new List<FriendData>();
        /// <summary>One friend and their state (PlayerStatus).</summary>
        [Serializable, ProtoContract(Name = @"FriendData")]
        public class FriendData : IExtensible
        {
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            /// <summary>
            /// FriendData, InviteMem and TeamMem share one layout field for field: Id, Account,
            /// Icon, Sex, Level, Scores and State at tags 1 to 7.
            /// </summary>
            [ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(2, IsRequired = false, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(3, IsRequired = false, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(4, IsRequired = false, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public uint Sex { get; set; }
            [ProtoMember(5, IsRequired = false, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public uint Level { get; set; }
            [ProtoMember(6, IsRequired = false, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public uint Scores { get; set; }
            /// <summary>
            /// State is a raw uint, so any number decodes without error; turning it into a named
            /// status is left to the reader.
            /// </summary>
            [ProtoMember(7, IsRequired = false, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public uint State { get; set; }
        }
    }

    /// <summary>The players nearby to invite.</summary>
    [Serializable, ProtoContract(Name = @"RetUsersInviteNearby")]
    public class RetUsersInviteNearby : IExtensible
    {
        /// <summary>
        /// This reply declares no field of its own. InviteMem is nested here only as a row type,
        /// and whatever the server sends for the reply decodes into the extension object.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>One player nearby and their state (PlayerStatus).</summary>
        [Serializable, ProtoContract(Name = @"InviteMem")]
        public class InviteMem : IExtensible
        {
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            /// <summary>
            /// The same seven-field layout as FriendData, so bytes written for one of these row
            /// types decode into the other unchanged.
            /// </summary>
            [ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(2, IsRequired = false, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(3, IsRequired = false, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(4, IsRequired = false, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public uint Sex { get; set; }
            [ProtoMember(5, IsRequired = false, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public uint Level { get; set; }
            [ProtoMember(6, IsRequired = false, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public uint Scores { get; set; }
            /// <summary>
            /// As in FriendData, State is a raw uint, and any number decodes without error.
            /// </summary>
            [ProtoMember(7, IsRequired = false, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public uint State { get; set; }
        }
    }

    /// <summary>The members of the player's last team.</summary>
    [Serializable, ProtoContract(Name = @"RetPreTeamMemList")]
    public class RetPreTeamMemList : IExtensible
    {
        /// <summary>
        /// As with RetUsersInviteNearby, this reply declares no field, so its payload is kept only
        /// in the extension object, and TeamMem serves as the nested row type.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>One member and their state (PlayerStatus).</summary>
        [Serializable, ProtoContract(Name = @"TeamMem")]
        public class TeamMem : IExtensible
        {
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            /// <summary>
            /// The same layout as FriendData and InviteMem, with a 64-bit Id at tag 1 and Account
            /// as a string at tag 2.
            /// </summary>
            [ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
            public ulong Id { get; set; }
            [ProtoMember(2, IsRequired = false, Name = @"Account", DataFormat = DataFormat.Default)]
            public string Account { get; set; } = "";
            [ProtoMember(3, IsRequired = false, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
            public uint Icon { get; set; }
            [ProtoMember(4, IsRequired = false, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
            public uint Sex { get; set; }
            [ProtoMember(5, IsRequired = false, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
            public uint Level { get; set; }
            [ProtoMember(6, IsRequired = false, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
            public uint Scores { get; set; }
            /// <summary>
            /// State here follows the same raw uint rule as in the other two row types.
            /// </summary>
            [ProtoMember(7, IsRequired = false, Name = @"State", DataFormat = DataFormat.TwosComplement)]
            public uint State { get; set; }
        }
    }
}
