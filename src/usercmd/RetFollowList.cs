/*
 * Returns users as repeated RelationUser entries in field 1, together with a pair of coordinates
 * in fields 2 and 3. The coordinates default to 0.0 and are skipped at that value, so both read
 * back as 0.0 when the sender left them out.
 */
namespace usercmd
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RetFollowList")]
  public class RetFollowList : global::ProtoBuf.IExtensible
  {
    public RetFollowList() {}
    
    /// <summary>
    /// Filled in place by the serializer. An empty list puts nothing on the wire and decodes to an
    /// empty list, not null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<RelationUser> _Players = new global::System.Collections.Generic.List<RelationUser>();
    [global::ProtoBuf.ProtoMember(1, Name=@"Players", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<RelationUser> Players
    {
      get { return _Players; }
    }

    private double _MyLongi;
    [global::System.ComponentModel.DefaultValue(default(double))]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"MyLongi", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double MyLongi
    {
      get { return _MyLongi; }
      set { _MyLongi = value; }
    }

    private double _MyLati;
    [global::System.ComponentModel.DefaultValue(default(double))]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"MyLati", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double MyLati
    {
      get { return _MyLati; }
      set { _MyLati = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
