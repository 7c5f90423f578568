/*
 * Carries the result of adding several follows in one message as a repeated field 1. Each entry
 * pairs a user id with a relation-type value, and both are sent as plain varints. Fields that
 * neither level maps are kept in an extension object, so they survive a read and rewrite.
 */
namespace usercmd
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BatchAddFollowRet")]
  public class BatchAddFollowRet : global::ProtoBuf.IExtensible
  {
    public BatchAddFollowRet() {}
    
    /// <summary>
    /// Getter-only list: the serializer adds decoded entries to this instance in place, so callers
    /// fill it with Add rather than replacing it. An empty list writes nothing for field 1.
    /// </summary>
    private readonly global::System.Collections.Generic.List<BatchAddFollowRet.RetAddFollow> _RetFollow = new global::System.Collections.Generic.List<BatchAddFollowRet.RetAddFollow>();
    [global::ProtoBuf.ProtoMember(1, Name=@"RetFollow", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<BatchAddFollowRet.RetAddFollow> RetFollow
    {
      get { return _RetFollow; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// This is a different type from the top-level usercmd.RetAddFollow, although both use the
    /// contract name RetAddFollow. Here tag 1 is UID and tag 2 is RelType, and both are required,
    /// so each is written even when zero.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RetAddFollow")]
    public class RetAddFollow : global::ProtoBuf.IExtensible
    {
      public RetAddFollow() {}
      
      private ulong _UID;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"UID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public ulong UID
      {
        get { return _UID; }
        set { _UID = value; }
      }

      private uint _RelType;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"RelType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint RelType
      {
        get { return _RelType; }
        set { _RelType = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  }
}
