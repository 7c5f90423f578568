/*
 * Defines the protobuf-net message returned for an invite action. RetCode (tag 1) and Options (tag
 * 2) are both required unsigned integers written as plain varints, and the extension object lets
 * unknown fields survive a read and rewrite.
 */
using System;
using ProtoBuf;
			
namespace usercmd 
{
    #region RetDoInvite
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="RetDoInvite")]
    public class RetDoInvite : global::ProtoBuf.IExtensible
    {
        public RetDoInvite() {}

        private uint _RetCode;
        private uint _Options;
        private ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint RetCode
        {
            get { return _RetCode; }
            set { _RetCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="Options", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Options
        {
            get { return _Options; }
            set { _Options = value; }
        }

        /// <summary>
        /// The extension store is created only when createIfMissing is true; otherwise a missing
        /// store stays null.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) 
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion
}
