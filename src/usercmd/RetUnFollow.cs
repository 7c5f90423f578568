/*
 * Result message with an optional code in field 1 and a user id in field 2, the same layout as
 * RetAddFollow. Both fields are skipped when zero and read back as zero when absent.
 */
namespace usercmd
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RetUnFollow")]
  public class RetUnFollow : global::ProtoBuf.IExtensible
  {
    public RetUnFollow() {}
    
    /// <summary>
    /// The order of the attributes has no effect; DefaultValue 0 still marks zero as the value to
    /// omit.
    /// </summary>
    private uint _Ret;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Ret
    {
      get { return _Ret; }
      set { _Ret = value; }
    }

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
