/*
 * Carries a ranked list of LevelUser entries in field 1, plus an optional LevelUser in field 2.
 * LevelUser maps field numbers 1 to 4 and 6 to 12; number 5 has no property, so a field 5 on the
 * wire goes to that entry's extension object. Level, Stars and Rank are required and written even
 * at zero. MaxLevel, MaxStars, IsFollow and PassIcon are optional and are dropped at their
 * defaults.
 */
namespace usercmd
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RetGLevelRankList")]
  public class RetGLevelRankList : global::ProtoBuf.IExtensible
  {
    public RetGLevelRankList() {}
    
    /// <summary>
    /// Entries are appended in wire order. Position in this list and each entry's Rank field are
    /// separate values, and nothing here ties one to the other.
    /// </summary>
    private readonly global::System.Collections.Generic.List<RetGLevelRankList.LevelUser> _Players = new global::System.Collections.Generic.List<RetGLevelRankList.LevelUser>();
    [global::ProtoBuf.ProtoMember(1, Name=@"Players", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<RetGLevelRankList.LevelUser> Players
    {
      get { return _Players; }
    }
  
    /// <summary>
    /// Null when field 2 is absent, because its DefaultValue is null and nothing initializes it.
    /// Check it before reading its members.
    /// </summary>
    private RetGLevelRankList.LevelUser _SelfInfo;
    [global::System.ComponentModel.DefaultValue(default(RetGLevelRankList.LevelUser))]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"SelfInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public RetGLevelRankList.LevelUser SelfInfo
    {
      get { return _SelfInfo; }
      set { _SelfInfo = value; }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelUser")]
    public class LevelUser : global::ProtoBuf.IExtensible
    {
      public LevelUser() {}
      
      private ulong _Id;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public ulong Id
      {
        get { return _Id; }
        set { _Id = value; }
      }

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
      /// Declared before Level but numbered 9. The wire layout follows the numbers, so moving this
      /// property within the class changes nothing, while changing the 9 does.
      /// </summary>
      private string _PassIcon = "";
      [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"PassIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string PassIcon
      {
        get { return _PassIcon; }
        set { _PassIcon = value; }
      }

      /// <summary>
      /// Required fields 6 to 8 are written on every serialize, even when zero.
      /// </summary>
      private uint _Level;
      [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint Level
      {
        get { return _Level; }
        set { _Level = value; }
      }

      private uint _Stars;
      [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"Stars", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint Stars
      {
        get { return _Stars; }
        set { _Stars = value; }
      }

      private uint _Rank;
      [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"Rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint Rank
      {
        get { return _Rank; }
        set { _Rank = value; }
      }

      /// <summary>
      /// MaxLevel and MaxStars are optional. A sender that omits them leaves both at 0, which a
      /// reader cannot tell from a real zero.
      /// </summary>
      private uint _MaxLevel;
      [global::System.ComponentModel.DefaultValue(default(uint))]
      [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MaxLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint MaxLevel
      {
        get { return _MaxLevel; }
        set { _MaxLevel = value; }
      }

      private uint _MaxStars;
      [global::System.ComponentModel.DefaultValue(default(uint))]
      [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"MaxStars", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint MaxStars
      {
        get { return _MaxStars; }
        set { _MaxStars = value; }
      }

      /// <summary>
      /// Optional bool defaulting to false. Only true is written, so an absent field reads as
      /// false.
      /// </summary>
      private bool _IsFollow;
      [global::System.ComponentModel.DefaultValue(default(bool))]
      [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"IsFollow", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool IsFollow
      {
        get { return _IsFollow; }
        set { _IsFollow = value; }
      }
      /// <summary>
      /// Per-entry store for unmapped fields, including any field 5.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Message-level store, separate from each LevelUser's own store.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
