/*
 * protobuf-net message holding two score/type pairs, fscore/ftype and qscore/qtype. All four
 * fields are optional unsigned values encoded as varints under tags 1 to 4. Fields that are
 * unknown on reading are kept in the extension object, so they survive a round trip.
 */
namespace usercmd
{
    /// <summary>
    /// 返回物品点赞分数
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RetTopScore")]
    public class RetTopScore : global::ProtoBuf.IExtensible
    {
        private uint _fscore;
        private uint _ftype;
        private uint _qscore;
        private uint _qtype;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// TwosComplement on a uint writes a plain varint, and DefaultValue 0 lets protobuf-net
        /// omit the field when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"fscore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint fscore
        {
            get { return _fscore; }
            set { _fscore = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"ftype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ftype
        {
            get { return _ftype; }
            set { _ftype = value; }
        }
        /// <summary>
        /// The tag numbers, not the property order, identify fields on the wire, so changing them
        /// breaks compatibility with existing peers.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"qscore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint qscore
        {
            get { return _qscore; }
            set { _qscore = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"qtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint qtype
        {
            get { return _qtype; }
            set { _qtype = value; }
        }
        /// <summary>
        /// Creates the extension store lazily, and only when createIfMissing is true. Otherwise it
        /// may return null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    }
}
