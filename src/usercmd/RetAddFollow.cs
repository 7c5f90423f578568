/*
 * Result message with an optional code in field 1 and a user id in field 2. Both are omitted when
 * zero, so a decoded zero may be a real zero or an absent field.
 */
namespace usercmd
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RetAddFollow")]
  public class RetAddFollow : global::ProtoBuf.IExtensible
  {
    public RetAddFollow() {}
    
    private uint _Ret;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Ret
    {
      get { return _Ret; }
      set { _Ret = value; }
    }

    /// <summary>
    /// Tag 2 is the user id here, whereas the nested BatchAddFollowRet.RetAddFollow uses tag 2 for
    /// RelType, so the two types are not interchangeable on the wire.
    /// </summary>
    private ulong _Uid;
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong Uid
    {
      get { return _Uid; }
      set { _Uid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
