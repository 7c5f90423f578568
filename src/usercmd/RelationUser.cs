/*
 * Describes one user in a relation listing and is the element type of RetFollowList.Players.
 * Fields 1 to 6 are required and are written on every serialize, even when zero or empty. Fields 7
 * and 10 to 25 are optional and are left out when they equal their declared default, so a reader
 * sees 0, 0.0 or an empty string for any of them the sender omitted. Wire numbers 8 and 9 have no
 * property here, so any such field that arrives is held in the extension object instead of being
 * dropped.
 */
namespace usercmd
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RelationUser")]
  public class RelationUser : global::ProtoBuf.IExtensible
  {
    public RelationUser() {}
    
    /// <summary>
    /// The numbers in ProtoMember fix the wire layout, not the order of declaration. Renumbering a
    /// field or reusing a number breaks compatibility with peers that still use the old mapping.
    /// </summary>
    private ulong _Id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong Id
    {
      get { return _Id; }
      set { _Id = value; }
    }

    /// <summary>
    /// Required string with no initializer, so a new instance holds null here until it is set. The
    /// optional strings below start as the empty string instead.
    /// </summary>
    private string _Account;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Account", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Account
    {
      get { return _Account; }
      set { _Account = value; }
    }

    private uint _Icon;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Icon
    {
      get { return _Icon; }
      set { _Icon = value; }
    }

    private uint _Sex;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Sex
    {
      get { return _Sex; }
      set { _Sex = value; }
    }

    /// <summary>
    /// Msg also starts as null, because only the optional strings are initialized to match their
    /// empty-string DefaultValue.
    /// </summary>
    private string _Msg;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Msg
    {
      get { return _Msg; }
      set { _Msg = value; }
    }

    private uint _State;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"State", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint State
    {
      get { return _State; }
      set { _State = value; }
    }

    /// <summary>
    /// The empty-string initializer matches DefaultValue, so a message without field 7 decodes to
    /// an empty string rather than null, and an empty value is not written at all.
    /// </summary>
    private string _PassIcon = "";
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"PassIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string PassIcon
    {
      get { return _PassIcon; }
      set { _PassIcon = value; }
    }

    /// <summary>
    /// Longitude and Latitude default to 0.0 and are omitted at that value. A reader therefore
    /// cannot tell a coordinate of exactly 0.0 from one the sender never filled.
    /// </summary>
    private double _Longitude;
    [global::System.ComponentModel.DefaultValue(default(double))]
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"Longitude", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double Longitude
    {
      get { return _Longitude; }
      set { _Longitude = value; }
    }

    private double _Latitude;
    [global::System.ComponentModel.DefaultValue(default(double))]
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"Latitude", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double Latitude
    {
      get { return _Latitude; }
      set { _Latitude = value; }
    }

    /// <summary>
    /// From here through FollowTime every uint is optional with a default of 0. A zero is not sent,
    /// and a missing field reads back as 0.
    /// </summary>
    private uint _Level;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Level
    {
      get { return _Level; }
      set { _Level = value; }
    }

    private uint _Scores;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"Scores", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Scores
    {
      get { return _Scores; }
      set { _Scores = value; }
    }

    private uint _IsNew;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"IsNew", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint IsNew
    {
      get { return _IsNew; }
      set { _IsNew = value; }
    }

    private uint _Age;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"Age", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Age
    {
      get { return _Age; }
      set { _Age = value; }
    }

    /// <summary>
    /// Optional text handled like PassIcon: it starts as an empty string and defaults to one, so an
    /// empty value is not sent.
    /// </summary>
    private string _Sign = "";
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"Sign", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Sign
    {
      get { return _Sign; }
      set { _Sign = value; }
    }

    private uint _Follows;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"Follows", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Follows
    {
      get { return _Follows; }
      set { _Follows = value; }
    }

    private uint _Fans;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"Fans", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Fans
    {
      get { return _Fans; }
      set { _Fans = value; }
    }

    /// <summary>
    /// RelType here is optional tag 19, while BatchAddFollowRet.RetAddFollow carries its own
    /// required RelType at tag 2. They are separate fields in separate messages.
    /// </summary>
    private uint _RelType;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"RelType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint RelType
    {
      get { return _RelType; }
      set { _RelType = value; }
    }

    private uint _OrderId;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"OrderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint OrderId
    {
      get { return _OrderId; }
      set { _OrderId = value; }
    }

    private uint _VipLevel;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"VipLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint VipLevel
    {
      get { return _VipLevel; }
      set { _VipLevel = value; }
    }

    private uint _VipCard;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"VipCard", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint VipCard
    {
      get { return _VipCard; }
      set { _VipCard = value; }
    }

    /// <summary>
    /// Field 23 is an optional string with the same empty-string default handling as Sign.
    /// </summary>
    private string _Remark = "";
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"Remark", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Remark
    {
      get { return _Remark; }
      set { _Remark = value; }
    }

    private uint _IsBan;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"IsBan", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint IsBan
    {
      get { return _IsBan; }
      set { _IsBan = value; }
    }

    /// <summary>
    /// A field added later needs a number not already listed in this class, because numbers that
    /// peers already send must keep their meaning.
    /// </summary>
    private uint _FollowTime;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"FollowTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint FollowTime
    {
      get { return _FollowTime; }
      set { _FollowTime = value; }
    }
    /// <summary>
    /// Holds wire fields this class does not map. The store is created on demand when
    /// createIfMissing is true, and its fields are written back out when the message is serialized
    /// again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
