/*
 * Describes one user found by a search and is the element type of RetSearchUsers.Players. Every
 * field except Age is required, so it is written on every serialize. Age is optional and is
 * omitted when 0.
 */
namespace usercmd
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RetSearchUser")]
  public class RetSearchUser : global::ProtoBuf.IExtensible
  {
    public RetSearchUser() {}
    
    private ulong _Id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong Id
    {
      get { return _Id; }
      set { _Id = value; }
    }

    /// <summary>
    /// Required string without an initializer, so it is null on a new instance until assigned.
    /// </summary>
    private string _Account;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Account", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Account
    {
      get { return _Account; }
      set { _Account = value; }
    }

    private uint _Sex;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Sex
    {
      get { return _Sex; }
      set { _Sex = value; }
    }

    /// <summary>
    /// An optional field placed between required ones. Its number 4, not its position among the
    /// properties, places it on the wire.
    /// </summary>
    private uint _Age;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Age", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Age
    {
      get { return _Age; }
      set { _Age = value; }
    }

    private uint _Icon;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Icon
    {
      get { return _Icon; }
      set { _Icon = value; }
    }

    /// <summary>
    /// Required bool, so false is sent explicitly rather than left out as an optional bool with a
    /// false default would be.
    /// </summary>
    private bool _IsFriend;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"IsFriend", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IsFriend
    {
      get { return _IsFriend; }
      set { _IsFriend = value; }
    }

    private uint _Location;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"Location", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Location
    {
      get { return _Location; }
      set { _Location = value; }
    }
    /// <summary>
    /// Keeps unmapped fields so they are sent again when the message is reserialized.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
