/*
 * Carries an item id and its count as a protobuf-net message with two unsigned varint fields at
 * tags 1 and 2. Any field this class does not declare is kept in the extension object rather than
 * dropped.
 */
namespace usercmd
{
    /// <summary>
    ///     An item and its count, as a season reset's rewards carry them.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ObjNode")]
    public class ObjNode : global::ProtoBuf.IExtensible
    {
        private uint _Id;

        private uint _Num;

        private global::ProtoBuf.IExtension extensionObject;

        public ObjNode()
        {
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// IsRequired makes protobuf-net write the field even when it is 0, so an id of 0 still
        /// appears on the wire; the other side matches on the tag number, not on the property name.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Id",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Num",
            DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Num
        {
            get { return _Num; }
            set { _Num = value; }
        }
    }
}
