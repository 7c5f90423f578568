/*
 * Defines the profile screen's reply messages for protobuf-net: one class with fifteen optional
 * fields and three classes with no declared fields. Each implements IExtensible through an
 * extension object that is created on demand, so fields this client does not declare are held
 * rather than lost when a reply is read. The ProtoMember tag numbers and types fix the wire
 * format, so a property can be renamed freely but its tag and type must stay as the server sends
 * them.
 */
using System;
using ProtoBuf;

// The profile's messages (HTTP replies), protobuf-net style.
namespace usercmd
{
    /// <summary>A player's profile as the asker sees it (HTTP SnsDetailInfo): whether the asker follows or blacklisted them, and their UserState.</summary>
    [Serializable, ProtoContract(Name = @"RetSnsDetailInfo")]
    public class RetSnsDetailInfo : IExtensible
    {
        private IExtension extensionObject;
        /// <summary>
        /// Delegates to protobuf-net's helper, which creates the extension store only when
        /// createIfMissing is true and otherwise returns the field as it is, possibly null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Tags 1 to 15 fit in a one-byte key together with the wire type, so each key in this
        /// message costs one byte; uint values are plain varints, so 300 takes two bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
        public uint Icon { get; set; }
        /// <summary>
        /// String properties start as "", so a reply that leaves them out gives readers an empty
        /// string rather than null.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        public string PassIcon { get; set; } = "";
        [ProtoMember(3, IsRequired = false, Name = @"NickName", DataFormat = DataFormat.Default)]
        public string NickName { get; set; } = "";
        [ProtoMember(4, IsRequired = false, Name = @"Account", DataFormat = DataFormat.Default)]
        public string Account { get; set; } = "";
        [ProtoMember(5, IsRequired = false, Name = @"FollowNum", DataFormat = DataFormat.TwosComplement)]
        public uint FollowNum { get; set; }
        [ProtoMember(6, IsRequired = false, Name = @"FansNum", DataFormat = DataFormat.TwosComplement)]
        public uint FansNum { get; set; }
        [ProtoMember(7, IsRequired = false, Name = @"FriendNum", DataFormat = DataFormat.TwosComplement)]
        public uint FriendNum { get; set; }
        [ProtoMember(8, IsRequired = false, Name = @"Age", DataFormat = DataFormat.TwosComplement)]
        public uint Age { get; set; }
        [ProtoMember(9, IsRequired = false, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
        public uint Sex { get; set; }
        [ProtoMember(10, IsRequired = false, Name = @"Sign", DataFormat = DataFormat.Default)]
        public string Sign { get; set; } = "";
        [ProtoMember(11, IsRequired = false, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        public uint Level { get; set; }
        [ProtoMember(12, IsRequired = false, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
        public uint Scores { get; set; }
        /// <summary>
        /// A bool travels as a varint of 1 or 0; when the field is absent the property keeps its
        /// default, false.
        /// </summary>
        [ProtoMember(13, IsRequired = false, Name = @"IsFollow", DataFormat = DataFormat.Default)]
        public bool IsFollow { get; set; }
        [ProtoMember(14, IsRequired = false, Name = @"IsBanList", DataFormat = DataFormat.Default)]
        public bool IsBanList { get; set; }
        /// <summary>
        /// State is a plain uint, not an enum type, so a number outside any known set still decodes
        /// without error.
        /// </summary>
        [ProtoMember(15, IsRequired = false, Name = @"State", DataFormat = DataFormat.TwosComplement)]
        public uint State { get; set; }
    }

    /// <summary>A player's honours (HTTP HonorList); nothing reads a field of it.</summary>
    [Serializable, ProtoContract(Name = @"RetHonorList")]
    public class RetHonorList : IExtensible
    {
        /// <summary>
        /// With no ProtoMember here, everything the server sends for this reply decodes into the
        /// extension store only and is not exposed as a property.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>A player's recent matches (HTTP MatchList); nothing reads a field of it.</summary>
    [Serializable, ProtoContract(Name = @"RetMatchList")]
    public class RetMatchList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>A player's photos (HTTP GetPhotoList); nothing reads a field of it.</summary>
    [Serializable, ProtoContract(Name = @"RetPhotoList")]
    public class RetPhotoList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
