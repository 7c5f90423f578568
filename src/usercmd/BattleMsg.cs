/*
 * Declares the wire contracts that protobuf-net reads and writes for the room server. Each class
 * maps ProtoMember tags to properties, and the tag numbers, not the property names, are what
 * decode a message. A scene snapshot nests lists of players and balls, and a respawn nests a
 * BallSnap; the rest hold only scalars and, in MsgPlayer, a list of uint. Integer fields are plain
 * varints, and floats take four fixed bytes. Every class implements IExtensible, so fields with
 * tags it does not declare are kept rather than dropped.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

// The room (battle) server's messages, protobuf-net style. Positions are the server's: x right, y down.
namespace usercmd
{
    /// <summary>The kind of ground a ball is on.</summary>
    public enum FloorType
    {
        /// <summary>
        /// Zero is the default of any enum field, so an unset FloorType is FloorTypeLand.
        /// </summary>
        FloorTypeLand = 0,
        FloorTypeHole = 1,
    }

    /// <summary>One player of the room: who it is, its ball, its looks and its team (TeamConfig id).</summary>
    [Serializable, ProtoContract(Name = @"MsgPlayer")]
    public partial class MsgPlayer : IExtensible
    {
        /// <summary>
        /// Holds the fields whose tags this class does not declare; protobuf-net fills it on read
        /// and writes it back on write, so a message passed through keeps data from a newer schema.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Creates the extension store lazily: with createIfMissing false it returns null while no
        /// unknown field has been seen.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Id is a ulong varint: a value such as 300 takes two bytes after the tag, and tags 1 to
        /// 15 each fit in one tag byte.
        /// </summary>
        [ProtoMember(1, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        [ProtoMember(2, Name = @"ballId", DataFormat = DataFormat.TwosComplement)]
        public uint ballId { get; set; }
        /// <summary>
        /// The get-only string starts as "", and protobuf-net builds the object through its
        /// constructor, so a missing name reads as empty rather than null.
        /// </summary>
        [ProtoMember(3, Name = @"name")]
        public string name { get; set; } = "";
        [ProtoMember(4, Name = @"sex", DataFormat = DataFormat.TwosComplement)]
        public uint sex { get; set; }
        [ProtoMember(5, Name = @"animalid", DataFormat = DataFormat.TwosComplement)]
        public uint animalid { get; set; }
        [ProtoMember(6, Name = @"TeamName", DataFormat = DataFormat.TwosComplement)]
        public uint TeamName { get; set; }
        /// <summary>
        /// The list is repeated and not packed: each skin id is its own tagged varint, and reading
        /// appends to the list created here, so the property is never null.
        /// </summary>
        [ProtoMember(7, Name = @"skins")]
        public List<uint> skins { get; } = new List<uint>();
        [ProtoMember(8, Name = @"equipID", DataFormat = DataFormat.TwosComplement)]
        public uint equipID { get; set; }
        [ProtoMember(9, Name = @"equipLevel", DataFormat = DataFormat.TwosComplement)]
        public uint equipLevel { get; set; }
        /// <summary>
        /// lives is a signed int written as two's complement, so any negative value, such as -1,
        /// costs ten bytes on the wire, while 0 to 127 costs one.
        /// </summary>
        [ProtoMember(10, Name = @"lives", DataFormat = DataFormat.TwosComplement)]
        public int lives { get; set; }
        [ProtoMember(11, Name = @"curexp", DataFormat = DataFormat.TwosComplement)]
        public uint curexp { get; set; }
        [ProtoMember(12, Name = @"water", DataFormat = DataFormat.TwosComplement)]
        public uint water { get; set; }
    }

    /// <summary>One ball: where it is and heads (degrees, y down), its animal (level), size, hp and water.</summary>
    [Serializable, ProtoContract(Name = @"MsgPlayerBall")]
    public class MsgPlayerBall : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public uint id { get; set; }
        /// <summary>
        /// x, y and angle are FixedSize floats, four bytes each whatever the value, written as wire
        /// type 5.
        /// </summary>
        [ProtoMember(2, Name = @"x", DataFormat = DataFormat.FixedSize)]
        public float x { get; set; }
        [ProtoMember(3, Name = @"y", DataFormat = DataFormat.FixedSize)]
        public float y { get; set; }
        [ProtoMember(4, Name = @"angle", DataFormat = DataFormat.FixedSize)]
        public float angle { get; set; }
        [ProtoMember(5, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        public uint level { get; set; }
        [ProtoMember(6, Name = @"animalsize", DataFormat = DataFormat.TwosComplement)]
        public uint animalsize { get; set; }
        [ProtoMember(7, Name = @"hp", DataFormat = DataFormat.TwosComplement)]
        public uint hp { get; set; }
        [ProtoMember(8, Name = @"water", DataFormat = DataFormat.TwosComplement)]
        public uint water { get; set; }
    }

    /// <summary>The room as it stands (each tick): its players and their balls.</summary>
    [Serializable, ProtoContract(Name = @"MsgS2CScene")]
    public class MsgS2CScene : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Players and balls are separate repeated fields; each incoming element is appended to
        /// these lists, which start empty.
        /// </summary>
        [ProtoMember(1, Name = @"players")]
        public List<MsgPlayer> players { get; } = new List<MsgPlayer>();
        [ProtoMember(2, Name = @"balls")]
        public List<MsgPlayerBall> balls { get; } = new List<MsgPlayerBall>();
    }

    /// <summary>The heading one's own ball moves on (degrees, y down).</summary>
    [Serializable, ProtoContract(Name = @"MsgMove")]
    public class MsgMove : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// An angle of 90 encodes as the tag byte 13 (field 1, wire type 5) followed by four bytes,
        /// five in all.
        /// </summary>
        [ProtoMember(1, Name = @"angle", DataFormat = DataFormat.FixedSize)]
        public float angle { get; set; }
    }

    /// <summary>Dive (IsOn) or surface.</summary>
    [Serializable, ProtoContract(Name = @"MsgUnderWater")]
    public class MsgUnderWater : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// IsOn is a bool varint, one byte holding 0 or 1; an absent field reads as false, the
        /// surfaced case.
        /// </summary>
        [ProtoMember(1, Name = @"IsOn")]
        public bool IsOn { get; set; }
    }

    /// <summary>A player (Id) dived (IsOn) or surfaced, told to the room.</summary>
    [Serializable, ProtoContract(Name = @"MsgS2CUnderWater")]
    public class MsgS2CUnderWater : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
        public ulong Id { get; set; }
        [ProtoMember(2, Name = @"IsOn")]
        public bool IsOn { get; set; }
    }

    /// <summary>A respawn: the new ball, where (SnapInfo), its animal and size. Nothing sends it here.</summary>
    [Serializable, ProtoContract(Name = @"MsgS2CRelife")]
    public class MsgS2CRelife : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, Name = @"ballId", DataFormat = DataFormat.TwosComplement)]
        public uint ballId { get; set; }
        /// <summary>
        /// SnapInfo is an embedded message written with a length prefix; if the field is absent the
        /// property stays null, and reading Snapx through it would throw NullReferenceException.
        /// </summary>
        [ProtoMember(2, Name = @"SnapInfo")]
        public BallSnap SnapInfo { get; set; }
        [ProtoMember(3, Name = @"animalid", DataFormat = DataFormat.TwosComplement)]
        public uint animalid { get; set; }
        [ProtoMember(4, Name = @"animalsize", DataFormat = DataFormat.TwosComplement)]
        public uint animalsize { get; set; }
    }

    /// <summary>A ball's position in a respawn.</summary>
    [Serializable, ProtoContract(Name = @"BallSnap")]
    public class BallSnap : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Zero floats are defaults, so a BallSnap at (0, 0) may be written as an empty message,
        /// zero bytes inside its length prefix.
        /// </summary>
        [ProtoMember(1, Name = @"Snapx", DataFormat = DataFormat.FixedSize)]
        public float Snapx { get; set; }
        [ProtoMember(2, Name = @"Snapy", DataFormat = DataFormat.FixedSize)]
        public float Snapy { get; set; }
    }

    /// <summary>A skill cast. Nothing sends it here.</summary>
    [Serializable, ProtoContract(Name = @"RetMsgCastSkill")]
    public class RetMsgCastSkill : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, Name = @"SkillID", DataFormat = DataFormat.TwosComplement)]
        public uint SkillID { get; set; }
    }

    /// <summary>A buff put on (Flag 0) or taken off a ball. Nothing sends it here.</summary>
    [Serializable, ProtoContract(Name = @"MsgBufEffectNty")]
    public class MsgBufEffectNty : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// Flag is a varint, so an absent Flag reads as 0, which is the put-on case.
        /// </summary>
        [ProtoMember(1, Name = @"Flag", DataFormat = DataFormat.TwosComplement)]
        public uint Flag { get; set; }
        [ProtoMember(2, Name = @"BufType", DataFormat = DataFormat.TwosComplement)]
        public uint BufType { get; set; }
        /// <summary>
        /// SkillID sits at tag 3 here, not tag 1 as in RetMsgCastSkill and MsgBufItem; the tag, not
        /// the name, is what the wire carries.
        /// </summary>
        [ProtoMember(3, Name = @"SkillID", DataFormat = DataFormat.TwosComplement)]
        public uint SkillID { get; set; }
        [ProtoMember(4, Name = @"BallType", DataFormat = DataFormat.TwosComplement)]
        public uint BallType { get; set; }
        [ProtoMember(5, Name = @"BufTime", DataFormat = DataFormat.FixedSize)]
        public float BufTime { get; set; }
    }

    /// <summary>One running buff of a ball. Nothing sends it here.</summary>
    [Serializable, ProtoContract(Name = @"MsgBufItem")]
    public class MsgBufItem : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [ProtoMember(1, Name = @"SkillID", DataFormat = DataFormat.TwosComplement)]
        public uint SkillID { get; set; }
        /// <summary>
        /// buftype and balltype are lowercase here, but the Name strings only label the schema;
        /// tags 2 and 3 decide decoding.
        /// </summary>
        [ProtoMember(2, Name = @"buftype", DataFormat = DataFormat.TwosComplement)]
        public uint buftype { get; set; }
        [ProtoMember(3, Name = @"balltype", DataFormat = DataFormat.TwosComplement)]
        public uint balltype { get; set; }
        [ProtoMember(4, Name = @"LeftTime", DataFormat = DataFormat.FixedSize)]
        public float LeftTime { get; set; }
    }
}
