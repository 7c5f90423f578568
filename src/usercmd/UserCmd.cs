/*
 * Declares protobuf-net message contracts and holds no logic: each class pairs private fields with
 * get/set properties whose ProtoMember tags fix the wire layout, and implements IExtensible so
 * fields read from the stream under undeclared tags are kept and written back out. Messages nest:
 * RetRelationStat may carry SnsDynamicMsg and CorpDynamicMsg sub-messages, UsersNearby and
 * RetCheckSeason carry repeated RetUser and ObjNode entries, and RetBanInfoList carries BanInfoMsg
 * records. Required members are written on every serialization, while optional ones are skipped
 * whenever they equal their DefaultValue, and their backing fields start at that same value so a
 * skipped field reads back unchanged.
 */
namespace usercmd
{
    /// <summary>
    ///     !<br />
    ///     社交信息.社交数量信息汇总的结构比如社交关注数量，修改关注数量，粉丝的数量，黑名单的数量，赞的数量。<br />
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RetRelationStat")]
    public class RetRelationStat : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// _FollowNum through _StarAddNum have no initializer because their properties are
        /// required; they start at zero and are still written on every serialization, zero or not.
        /// </summary>
        private uint _FollowNum;

        private uint _FollowAddNum;

        private uint _FansNum;

        private uint _FansAddNum;

        private uint _BlackNum;

        private uint _BlackAddNum;

        private uint _StarNum;

        private uint _StarAddNum;

        /// <summary>
        /// From here the counters are optional. At zero they add nothing to the output; MsgAddNum
        /// set to 1 adds two bytes, the key 0x48 for tag 9 with varint wire type and then the value
        /// 1.
        /// </summary>
        private uint _MsgAddNum = default(uint);

        private uint _BansNum = default(uint);

        private uint _BansAddNum = default(uint);

        private uint _FriendNum = default(uint);

        /// <summary>
        /// Null means the sub-message is absent: nothing is written for tag 13, and reading a
        /// message without tag 13 leaves this null, so callers must null-check before reading its
        /// counters.
        /// </summary>
        private SnsDynamicMsg _SnsMsg = null;

        /// <summary>
        /// No initializer, but as a reference field it is null until assigned or until tag 14 is
        /// read, matching the DefaultValue(null) on its property.
        /// </summary>
        private CorpDynamicMsg _CorpMsg;

        private uint _Reward = default(uint);

        private uint _NewLeaderFlag = default(uint);

        /// <summary>
        /// Stays null until protobuf-net requests it with createIfMissing true, which happens when
        /// the reader meets a tag this class does not declare; those bytes are stored here and
        /// re-emitted on the next write.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor before filling
        /// members, so the field initializers above have already run and any absent optional field
        /// keeps its starting value.
        /// </summary>
        public RetRelationStat()
        {
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through IExtensible; passing the field
        /// by ref lets the Extensible helper create the storage lazily and keep it in this
        /// instance.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Tags 1 to 8 are required, so an all-zero RetRelationStat still encodes to 16 bytes: each
        /// of the eight fields costs a one-byte key, since tags up to 15 fit in one byte, plus a
        /// one-byte varint 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"FollowNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint FollowNum
        {
            get { return _FollowNum; }
            set { _FollowNum = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"FollowAddNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint FollowAddNum
        {
            get { return _FollowAddNum; }
            set { _FollowAddNum = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"FansNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint FansNum
        {
            get { return _FansNum; }
            set { _FansNum = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"FansAddNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint FansAddNum
        {
            get { return _FansAddNum; }
            set { _FansAddNum = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"BlackNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint BlackNum
        {
            get { return _BlackNum; }
            set { _BlackNum = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"BlackAddNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint BlackAddNum
        {
            get { return _BlackAddNum; }
            set { _BlackAddNum = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"StarNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint StarNum
        {
            get { return _StarNum; }
            set { _StarNum = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"StarAddNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint StarAddNum
        {
            get { return _StarAddNum; }
            set { _StarAddNum = value; }
        }

        /// <summary>
        /// TwosComplement on an unsigned member is plain varint encoding: 5 takes one byte, 300
        /// takes two, and the largest uint takes five.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"MsgAddNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint MsgAddNum
        {
            get { return _MsgAddNum; }
            set { _MsgAddNum = value; }
        }

        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"BansNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint BansNum
        {
            get { return _BansNum; }
            set { _BansNum = value; }
        }

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"BansAddNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint BansAddNum
        {
            get { return _BansAddNum; }
            set { _BansAddNum = value; }
        }

        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"FriendNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint FriendNum
        {
            get { return _FriendNum; }
            set { _FriendNum = value; }
        }

        /// <summary>
        /// DataFormat.Default on a message-typed member writes it as a length-prefixed nested
        /// message under tag 13.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"SnsMsg", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public SnsDynamicMsg SnsMsg
        {
            get { return _SnsMsg; }
            set { _SnsMsg = value; }
        }

        /// <summary>
        /// A non-null but empty CorpDynamicMsg is still written as tag 14 with length 0, two bytes,
        /// and reads back as an instance rather than null, so presence survives even when
        /// CorpInvitNum is zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"CorpMsg", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public CorpDynamicMsg CorpMsg
        {
            // The getter hands out the stored reference, so changing CorpInvitNum through it
            // changes what this RetRelationStat will serialize.
            get { return _CorpMsg; }
            set { _CorpMsg = value; }
        }

        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"Reward",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Reward
        {
            get { return _Reward; }
            set { _Reward = value; }
        }

        /// <summary>
        /// Members are identified on the wire by tag number, not by declaration order; a new member
        /// needs an unused tag, because reusing one of 1 to 16 would make existing data decode into
        /// the wrong property.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"NewLeaderFlag",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint NewLeaderFlag
        {
            get { return _NewLeaderFlag; }
            set { _NewLeaderFlag = value; }
        }
    }

    /// <summary>
    ///     !<br />
    ///     厅相关消息的结构.<br />
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CorpDynamicMsg")]
    public class CorpDynamicMsg : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The only payload field; at zero it is omitted, so a default CorpDynamicMsg serializes to
        /// zero bytes of its own.
        /// </summary>
        private uint _CorpInvitNum = default(uint);

        private global::ProtoBuf.IExtension extensionObject;

        public CorpDynamicMsg()
        {
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"CorpInvitNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint CorpInvitNum
        {
            get { return _CorpInvitNum; }
            set { _CorpInvitNum = value; }
        }
    }

    /// <summary>
    ///     !<br />
    ///     社区相关数据信息.分为社区送出的赞的数量，社区的受人关注的数量，社区的留言数量，社区录音数量和留言回复数量。<br />
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SnsDynamicMsg")]
    public class SnsDynamicMsg : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// All five counters are optional with zero defaults, so only non-zero ones reach the wire;
        /// LoveNum 3 with the rest zero encodes as just two bytes, key 0x08 then 3.
        /// </summary>
        private uint _LoveNum = default(uint);

        private uint _FollowNum = default(uint);

        private uint _LeaveMsgNum = default(uint);

        private uint _StarPhoneNum = default(uint);

        private uint _MsgReplyNum = default(uint);

        private global::ProtoBuf.IExtension extensionObject;

        public SnsDynamicMsg()
        {
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"LoveNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint LoveNum
        {
            get { return _LoveNum; }
            set { _LoveNum = value; }
        }

        /// <summary>
        /// Tag 2 within SnsDynamicMsg and a separate value from RetRelationStat.FollowNum, which is
        /// tag 1 there; nothing here keeps the two in step.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"FollowNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint FollowNum
        {
            get { return _FollowNum; }
            set { _FollowNum = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"LeaveMsgNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint LeaveMsgNum
        {
            get { return _LeaveMsgNum; }
            set { _LeaveMsgNum = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"StarPhoneNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint StarPhoneNum
        {
            get { return _StarPhoneNum; }
            set { _StarPhoneNum = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"MsgReplyNum",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint MsgReplyNum
        {
            get { return _MsgReplyNum; }
            set { _MsgReplyNum = value; }
        }
    }

    /// <summary>
    ///     !<br />
    ///     所有的玩家的信息结构汇总.<br />
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RetUser")]
    public class RetUser : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// _Id, _Account, _Icon and _Sex back the required members; _Account has no initializer and
        /// so is null until assigned, unlike the optional strings that start empty.
        /// </summary>
        private ulong _Id;

        private string _Account;

        /// <summary>
        /// Starts as string.Empty to agree with DefaultValue(""), so an empty name is not written
        /// and a message without tag 5 reads back as an empty string rather than null; _PassIcon
        /// works the same way.
        /// </summary>
        private string _Name = string.Empty;

        private uint _Icon;

        private string _PassIcon = string.Empty;

        private uint _Sex;

        private uint _State = default(uint);

        /// <summary>
        /// _IsLeader, _IsNewbie and _IsFriend all start false to match their DefaultValue, so each
        /// is written only when true.
        /// </summary>
        private bool _IsLeader = default(bool);

        private bool _IsNewbie = default(bool);

        /// <summary>
        /// Both coordinates default to 0.0 and are skipped at that value, so a position of exactly
        /// 0,0 looks the same on the wire as no position at all.
        /// </summary>
        private double _Longitude = default(double);

        private double _Latitude = default(double);

        private uint _Level = default(uint);

        private uint _Scores = default(uint);

        private uint _RelType = default(uint);

        private uint _YaoPlay = default(uint);

        private uint _VipLevel = default(uint);

        private uint _VipCard = default(uint);

        private uint _Distance = default(uint);

        private uint _Age = default(uint);

        private bool _IsFriend = default(bool);

        private global::ProtoBuf.IExtension extensionObject;

        public RetUser()
        {
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// A ulong varint, so ids above 2^63 round-trip intact; the largest ids take ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Id",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// Tag 2 even though _Name is declared before _Account among the fields; field order in the
        /// class has no effect on the encoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Account", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Account
        {
            get { return _Account; }
            set { _Account = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Icon",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Sex",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Sex
        {
            get { return _Sex; }
            set { _Sex = value; }
        }

        /// <summary>
        /// Tag 5 follows the four required tags; an empty string is skipped on write because it
        /// equals the DefaultValue.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"State",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint State
        {
            get { return _State; }
            set { _State = value; }
        }

        /// <summary>
        /// A bool is stored as a one-byte varint, so a true flag costs two bytes with its key.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"IsLeader", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsLeader
        {
            get { return _IsLeader; }
            set { _IsLeader = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"PassIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PassIcon
        {
            get { return _PassIcon; }
            set { _PassIcon = value; }
        }

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"IsNewbie", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsNewbie
        {
            get { return _IsNewbie; }
            set { _IsNewbie = value; }
        }

        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"Longitude",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double Longitude
        {
            get { return _Longitude; }
            set { _Longitude = value; }
        }

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"Latitude",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double Latitude
        {
            get { return _Latitude; }
            set { _Latitude = value; }
        }

        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"Level",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"Scores",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Scores
        {
            get { return _Scores; }
            set { _Scores = value; }
        }

        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"RelType",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint RelType
        {
            get { return _RelType; }
            set { _RelType = value; }
        }

        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"YaoPlay",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint YaoPlay
        {
            get { return _YaoPlay; }
            set { _YaoPlay = value; }
        }

        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"VipLevel",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint VipLevel
        {
            get { return _VipLevel; }
            set { _VipLevel = value; }
        }

        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"VipCard",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint VipCard
        {
            get { return _VipCard; }
            set { _VipCard = value; }
        }

        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"Distance",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Distance
        {
            get { return _Distance; }
            set { _Distance = value; }
        }

        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"Age",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Age
        {
            get { return _Age; }
            set { _Age = value; }
        }

        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"IsFriend", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsFriend
        {
            get { return _IsFriend; }
            set { _IsFriend = value; }
        }
    }

    /// <summary>
    ///     !<br />
    ///     查看附近的玩家数据结构.<br />
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UsersNearby")]
    public class UsersNearby : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both coordinates are required, so the sender's own position is always written, even at
        /// 0.0, unlike the optional Longitude and Latitude on each RetUser.
        /// </summary>
        private double _MyLongi;

        private double _MyLati;

        /// <summary>
        /// Readonly and created here, so it is never null; protobuf-net appends each decoded
        /// RetUser to this existing list instead of assigning a new one.
        /// </summary>
        private readonly global::System.Collections.Generic.List<RetUser> _Users = new global::System.Collections.Generic.List<RetUser>();

        private global::ProtoBuf.IExtension extensionObject;

        public UsersNearby()
        {
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"MyLongi",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double MyLongi
        {
            get { return _MyLongi; }
            set { _MyLongi = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"MyLati",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double MyLati
        {
            get { return _MyLati; }
            set { _MyLati = value; }
        }

        /// <summary>
        /// No setter and no packing: each element is written as its own tag-3 length-delimited
        /// entry, and an empty list writes nothing and reads back as an empty list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"Users", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<RetUser> Users
        {
            // Returns the same list on every call, so callers add to or clear it rather than
            // replace it.
            get { return _Users; }
        }
    }

    /// <summary>
    ///     !<br />
    ///     get user duanwei<br />
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RetCheckSeason")]
    public class RetCheckSeason : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Old and new level and scores are separate required fields, so a message always carries
        /// both pairs even when nothing changed.
        /// </summary>
        private uint _OldSeason;

        private uint _OldLevel;

        private uint _OldScores;

        /// <summary>
        /// Tag 6 although declared between the old and new members; protobuf-net orders output by
        /// tag number, so these entries come after NewScores at tag 5.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ObjNode> _Objs = new global::System.Collections.Generic.List<ObjNode>();

        private uint _NewLevel;

        private uint _NewScores;

        private global::ProtoBuf.IExtension extensionObject;

        public RetCheckSeason()
        {
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// OldSeason has no matching new-season member here; only level and scores come in old and
        /// new pairs.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"OldSeason",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint OldSeason
        {
            get { return _OldSeason; }
            set { _OldSeason = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"OldLevel",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint OldLevel
        {
            get { return _OldLevel; }
            set { _OldLevel = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"OldScores",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint OldScores
        {
            get { return _OldScores; }
            set { _OldScores = value; }
        }

        /// <summary>
        /// Getter-only like UsersNearby.Users; merging into an existing instance appends ObjNode
        /// items to those already in the list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name = @"Objs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ObjNode> Objs
        {
            get { return _Objs; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"NewLevel",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint NewLevel
        {
            get { return _NewLevel; }
            set { _NewLevel = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"NewScores",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint NewScores
        {
            get { return _NewScores; }
            set { _NewScores = value; }
        }
    }


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RetBanList")]
    public class RetBanList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Ret and Uid both default to zero and are skipped at zero, so an instance with Ret 0 and
        /// Uid 0 encodes to an empty payload, and an empty payload decodes back to those zeros.
        /// </summary>
        private uint _Ret = default(uint);

        /// <summary>
        /// A ulong varint, written only when non-zero; large ids take up to ten bytes.
        /// </summary>
        private ulong _Uid = default(ulong);

        private global::ProtoBuf.IExtension extensionObject;

        public RetBanList()
        {
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Ret
        {
            get { return _Ret; }
            set { _Ret = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong Uid
        {
            get { return _Uid; }
            set { _Uid = value; }
        }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RetBanInfoList")]
    public class RetBanInfoList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Created once and never replaced; protobuf-net appends each decoded BanInfoMsg here, and
        /// an empty list writes no tag-1 entries.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BanInfoMsg> _Data =
            new global::System.Collections.Generic.List<BanInfoMsg>();

        private global::ProtoBuf.IExtension extensionObject;

        public RetBanInfoList()
        {
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        [global::ProtoBuf.ProtoMember(1, Name = @"Data", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BanInfoMsg> Data
        {
            // Exposes the backing list itself, so adding to it changes what this instance will
            // serialize.
            get { return _Data; }
        }

        /// <summary>
        /// Nested, so code outside this class names it RetBanInfoList.BanInfoMsg, while its
        /// contract name stays BanInfoMsg.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BanInfoMsg")]
        public class BanInfoMsg : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// _Id is a string while _ToId is a ulong; both back required members and have no
            /// initializer, so _Id is null until set.
            /// </summary>
            private string _Id;

            private ulong _ToId;

            private string _Account = string.Empty;

            private uint _Sex = default(uint);

            /// <summary>
            /// A signed long sent as a plain varint, so any negative value costs ten bytes on the
            /// wire; zero is the default and is skipped.
            /// </summary>
            private long _Time = default(long);

            private uint _State = default(uint);

            private uint _Icon = default(uint);

            private string _PassIcon = string.Empty;

            private uint _VipLevel = default(uint);

            private uint _VipCard = default(uint);

            /// <summary>
            /// Starts empty to match its DefaultValue, so an unset remark is never written and
            /// reads back as an empty string.
            /// </summary>
            private string _Remark = string.Empty;

            private global::ProtoBuf.IExtension extensionObject;

            public BanInfoMsg()
            {
            }

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            /// <summary>
            /// Id is tag 1 and required, so it is written even when empty, unlike the optional
            /// Account at tag 3.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Id
            {
                get { return _Id; }
                set { _Id = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ToId",
                DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public ulong ToId
            {
                get { return _ToId; }
                set { _ToId = value; }
            }

            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Account", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Account
            {
                get { return _Account; }
                set { _Account = value; }
            }

            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Sex",
                DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(uint))]
            public uint Sex
            {
                get { return _Sex; }
                set { _Sex = value; }
            }

            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long Time
            {
                get { return _Time; }
                set { _Time = value; }
            }

            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"State",
                DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(uint))]
            public uint State
            {
                get { return _State; }
                set { _State = value; }
            }

            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"Icon",
                DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(uint))]
            public uint Icon
            {
                get { return _Icon; }
                set { _Icon = value; }
            }

            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"PassIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string PassIcon
            {
                get { return _PassIcon; }
                set { _PassIcon = value; }
            }

            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"VipLevel",
                DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(uint))]
            public uint VipLevel
            {
                get { return _VipLevel; }
                set { _VipLevel = value; }
            }

            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"VipCard",
                DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(uint))]
            public uint VipCard
            {
                get { return _VipCard; }
                set { _VipCard = value; }
            }

            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"Remark", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Remark
            {
                get { return _Remark; }
                set { _Remark = value; }
            }
        }
    }

    /// <summary>
    /// Same tags, types and defaults as RetBanList, so the bytes alone do not tell the two apart;
    /// the reader must already know which type to decode into.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RetDelBanList")]
    public class RetDelBanList : global::ProtoBuf.IExtensible
    {
        private uint _Ret = default(uint);

        private ulong _Uid = default(ulong);

        private global::ProtoBuf.IExtension extensionObject;

        public RetDelBanList()
        {
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// When non-zero, Ret is written first as tag 1, then Uid as tag 2 when it is non-zero too.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Ret
        {
            get { return _Ret; }
            set { _Ret = value; }
        }

        /// <summary>
        /// Optional like Ret above it; at zero it is omitted and reads back as zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong Uid
        {
            get { return _Uid; }
            set { _Uid = value; }
        }
    }
}
