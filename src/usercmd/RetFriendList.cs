/*
 * Returns a friend list as repeated FriendData entries in field 1, each a nested message with its
 * own extension store. FriendData has five required fields, numbered 1 to 5, that are written even
 * when zero. They are followed by the optional PassIcon (6) and PrizeCup (7), which are left out
 * at their defaults. Its field numbers differ from RelationUser's even where the names match:
 * State is 5 here but 6 there, so bytes of one type decoded as the other would put values into the
 * wrong fields.
 */
namespace usercmd
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RetFriendList")]
  public class RetFriendList : global::ProtoBuf.IExtensible
  {
    public RetFriendList() {}
    
    /// <summary>
    /// A read-only reference that decoding fills in place, adding entries in the order they appear
    /// on the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<RetFriendList.FriendData> _Players = new global::System.Collections.Generic.List<RetFriendList.FriendData>();
    [global::ProtoBuf.ProtoMember(1, Name=@"Players", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<RetFriendList.FriendData> Players
    {
      get { return _Players; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendData")]
    public class FriendData : global::ProtoBuf.IExtensible
    {
      public FriendData() {}
      
      private ulong _Id;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public ulong Id
      {
        get { return _Id; }
        set { _Id = value; }
      }

      /// <summary>
      /// Required but not initialized, so Account is null on a new instance until it is assigned.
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

      private uint _State;
      [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"State", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint State
      {
        get { return _State; }
        set { _State = value; }
      }

      /// <summary>
      /// Starts as an empty string to match DefaultValue, so an absent field 6 reads as empty
      /// rather than null.
      /// </summary>
      private string _PassIcon = "";
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"PassIcon", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string PassIcon
      {
        get { return _PassIcon; }
        set { _PassIcon = value; }
      }

      /// <summary>
      /// Optional at tag 7: a zero is not written, and a missing field decodes as 0.
      /// </summary>
      private uint _PrizeCup;
      [global::System.ComponentModel.DefaultValue(default(uint))]
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"PrizeCup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint PrizeCup
      {
        get { return _PrizeCup; }
        set { _PrizeCup = value; }
      }
      /// <summary>
      /// Keeps wire fields beyond the seven mapped here, so they survive decoding and re-encoding.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  }
}
