/*
 * Wraps search results as repeated RetSearchUser messages in field 1. An empty result sends no
 * bytes for the field and decodes to an empty list.
 */
namespace usercmd
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RetSearchUsers")]
  public class RetSearchUsers : global::ProtoBuf.IExtensible
  {
    public RetSearchUsers() {}
    
    /// <summary>
    /// Getter-only, so results are added to the existing list rather than assigned as a new one.
    /// </summary>
    private readonly global::System.Collections.Generic.List<RetSearchUser> _Players = new global::System.Collections.Generic.List<RetSearchUser>();
    [global::ProtoBuf.ProtoMember(1, Name=@"Players", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<RetSearchUser> Players
    {
      get { return _Players; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
