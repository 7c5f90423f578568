/*
 * Declares protobuf-net message contracts for login, gateway, room-entry, error and player-detail
 * replies, plus one team-check request. Each class pairs a private backing field with a public
 * property whose ProtoMember attribute fixes the wire tag, whether the member is required and how
 * integers are encoded. Optional members carry a DefaultValue that matches their field
 * initializer, so an absent field reads back as 0 or an empty string. Every class implements
 * IExtensible and keeps an extension object, which lets protobuf-net hold on to fields it has no
 * member for. The classes are partial, so further members can be declared elsewhere.
 */
using System;
using ProtoBuf;

namespace usercmd
{
	[ProtoContract(Name = @"RetLoginMsg")]
	[Serializable]
	public partial class RetLoginMsg : IExtensible
	{
		
		/// <summary>
		/// Required members have no initializer or DefaultValue, so they hold null or 0 until a
		/// message is read or the property is set.
		/// </summary>
		private string _Account;

		[ProtoMember(1, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
		public string Account
		{
			get { return _Account; }
			set { _Account = value; }
		}
		private ulong _Id;

		/// <summary>
		/// TwosComplement encodes the value as a plain varint, so a large 64-bit id can take up to
		/// ten bytes on the wire.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
		public ulong Id
		{
			get { return _Id; }
			set { _Id = value; }
		}
		private bool _IsNewbie;

		/// <summary>
		/// Required bool, so protobuf-net writes tag 3 even when the value is false.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = @"IsNewbie", DataFormat = DataFormat.Default)]
		public bool IsNewbie
		{
			get { return _IsNewbie; }
			set { _IsNewbie = value; }
		}
		private string _Password;

		[ProtoMember(4, IsRequired = true, Name = @"Password", DataFormat = DataFormat.Default)]
		public string Password
		{
			get { return _Password; }
			set { _Password = value; }
		}
		private uint _Location;

		/// <summary>
		/// Tag 5 has no member in this class; a tag-5 field in a received message lands in the
		/// extension object instead of a property.
		/// </summary>
		[ProtoMember(6, IsRequired = true, Name = @"Location", DataFormat = DataFormat.TwosComplement)]
		public uint Location
		{
			get { return _Location; }
			set { _Location = value; }
		}
		private long _TimeNow;

		/// <summary>
		/// From here on the members are optional: protobuf-net skips writing them while they equal
		/// their DefaultValue, and a message that omits them leaves the initial value in place.
		/// </summary>
		[ProtoMember(7, IsRequired = false, Name = @"TimeNow", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
		public long TimeNow
		{
			get { return _TimeNow; }
			set { _TimeNow = value; }
		}
		private uint _sex;

		[ProtoMember(8, IsRequired = false, Name = @"sex", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint sex
		{
			get { return _sex; }
			set { _sex = value; }
		}
		private uint _age;

		[ProtoMember(9, IsRequired = false, Name = @"age", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint age
		{
			get { return _age; }
			set { _age = value; }
		}
		/// <summary>
		/// Initialized to string.Empty to match DefaultValue(""), so a missing tel reads as an
		/// empty string rather than null.
		/// </summary>
		private string _tel = string.Empty;

		[ProtoMember(10, IsRequired = false, Name = @"tel", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
		public string tel
		{
			get { return _tel; }
			set { _tel = value; }
		}
		private uint _icon;

		[ProtoMember(11, IsRequired = false, Name = @"icon", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint icon
		{
			get { return _icon; }
			set { _icon = value; }
		}
		private string _nick = string.Empty;

		[ProtoMember(12, IsRequired = false, Name = @"nick", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
		public string nick
		{
			get { return _nick; }
			set { _nick = value; }
		}
		private uint _channl;

		/// <summary>
		/// Only tag 13 identifies this member on the wire, so the property can be renamed without
		/// breaking existing messages, while changing the tag number would.
		/// </summary>
		[ProtoMember(13, IsRequired = false, Name = @"channl", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint channl
		{
			get { return _channl; }
			set { _channl = value; }
		}
		private uint _isregist;

		[ProtoMember(14, IsRequired = false, Name = @"isregist", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint isregist
		{
			get { return _isregist; }
			set { _isregist = value; }
		}
		private string _PassIcon = string.Empty;

		[ProtoMember(15, IsRequired = false, Name = @"PassIcon", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
		public string PassIcon
		{
			get { return _PassIcon; }
			set { _PassIcon = value; }
		}
		private uint _MaxLevel;

		/// <summary>
		/// Highest tag in this class is 16; tags 1 to 16 except 5 are taken, so a new member would
		/// need 17 or above.
		/// </summary>
		[ProtoMember(16, IsRequired = false, Name = @"MaxLevel", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint MaxLevel
		{
			get { return _MaxLevel; }
			set { _MaxLevel = value; }
		}
		/// <summary>
		/// Holds fields read from the wire that match no ProtoMember tag;
		/// Extensible.GetExtensionObject creates it only when createIfMissing is true.
		/// </summary>
		private IExtension extensionObject;
		/// <summary>
		/// Implemented explicitly, so the method is reachable only through an IExtensible
		/// reference.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	
	[ProtoContract(Name = @"RetGateAddr")]
	[Serializable]
	public partial class RetGateAddr : IExtensible
	{
		
		private string _Address;

		/// <summary>
		/// Both members are required and have no initializer, so they stay null until a message is
		/// read or they are set.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = @"Address", DataFormat = DataFormat.Default)]
		public string Address
		{
			get { return _Address; }
			set { _Address = value; }
		}
		private string _Key;

		[ProtoMember(2, IsRequired = true, Name = @"Key", DataFormat = DataFormat.Default)]
		public string Key
		{
			get { return _Key; }
			set { _Key = value; }
		}
		/// <summary>
		/// Same extension store as RetLoginMsg, letting unknown gateway fields survive a read and a
		/// later write.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	
	[ProtoContract(Name = @"RetIntoFRoom")]
	[Serializable]
	public partial class RetIntoFRoom : IExtensible
	{
		
		private uint _Err;

		/// <summary>
		/// Err is the only required member; the rest fall back to 0 or an empty string when the
		/// reply omits them, so an omitted Addr cannot be told apart from an empty one.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = @"Err", DataFormat = DataFormat.TwosComplement)]
		public uint Err
		{
			get { return _Err; }
			set { _Err = value; }
		}
		private string _Addr = string.Empty;

		[ProtoMember(2, IsRequired = false, Name = @"Addr", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
		public string Addr
		{
			get { return _Addr; }
			set { _Addr = value; }
		}
		private string _Key = string.Empty;

		[ProtoMember(3, IsRequired = false, Name = @"Key", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
		public string Key
		{
			get { return _Key; }
			set { _Key = value; }
		}
		private ulong _UId;

		[ProtoMember(4, IsRequired = false, Name = @"UId", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
		public ulong UId
		{
			get { return _UId; }
			set { _UId = value; }
		}
		private uint _Tips;

		[ProtoMember(5, IsRequired = false, Name = @"Tips", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint Tips
		{
			get { return _Tips; }
			set { _Tips = value; }
		}
		private uint _RoomId;

		[ProtoMember(6, IsRequired = false, Name = @"RoomId", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint RoomId
		{
			get { return _RoomId; }
			set { _RoomId = value; }
		}
		private uint _Priv;

		[ProtoMember(7, IsRequired = false, Name = @"Priv", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint Priv
		{
			get { return _Priv; }
			set { _Priv = value; }
		}
		private uint _Model;

		[ProtoMember(8, IsRequired = false, Name = @"Model", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint Model
		{
			get { return _Model; }
			set { _Model = value; }
		}
		private uint _SceneId;

		[ProtoMember(9, IsRequired = false, Name = @"SceneId", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint SceneId
		{
			get { return _SceneId; }
			set { _SceneId = value; }
		}
		private uint _ticketnum;

		/// <summary>
		/// Tags in this class run 1 to 10 with no gaps.
		/// </summary>
		[ProtoMember(10, IsRequired = false, Name = @"ticketnum", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint ticketnum
		{
			get { return _ticketnum; }
			set { _ticketnum = value; }
		}
		private IExtension extensionObject;
		/// <summary>
		/// Extension store for fields beyond tag 10 that this class does not declare.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	
	[ProtoContract(Name = @"RetErrorMsg")]
	[Serializable]
	public partial class RetErrorMsg : IExtensible
	{
		
		/// <summary>
		/// Declared ahead of tags 1 and 2, but only the tag numbers decide identity on the wire, so
		/// the order of members in the class can change freely.
		/// </summary>
		private string _JsonParam = string.Empty;

		[ProtoMember(3, IsRequired = false, Name = @"JsonParam", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
		public string JsonParam
		{
			get { return _JsonParam; }
			set { _JsonParam = value; }
		}
	
		private uint _RetCode;

		/// <summary>
		/// RetCode is the only required member here, so protobuf-net writes it even when it is 0.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = DataFormat.TwosComplement)]
		public uint RetCode
		{
			get { return _RetCode; }
			set { _RetCode = value; }
		}
		private ulong _Params;

		/// <summary>
		/// Optional with a default of 0, so a reply without Params cannot be told apart from one
		/// that sends 0.
		/// </summary>
		[ProtoMember(2, IsRequired = false, Name = @"Params", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
		public ulong Params
		{
			get { return _Params; }
			set { _Params = value; }
		}
		/// <summary>
		/// Keeps any error fields beyond tags 1 to 3 when a message is read.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	
	[ProtoContract(Name = @"RetDetailInfo")]
	[Serializable]
	public partial class RetDetailInfo : IExtensible
	{
		
		/// <summary>
		/// Tags 1 to 4 are required; tags 5 to 20 are optional uint values that read as 0 when
		/// absent.
		/// </summary>
		private ulong _Id;

		[ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
		public ulong Id
		{
			get { return _Id; }
			set { _Id = value; }
		}
		private string _Account;

		[ProtoMember(2, IsRequired = true, Name = @"Account", DataFormat = DataFormat.Default)]
		public string Account
		{
			get { return _Account; }
			set { _Account = value; }
		}
		private uint _Icon;

		[ProtoMember(3, IsRequired = true, Name = @"Icon", DataFormat = DataFormat.TwosComplement)]
		public uint Icon
		{
			get { return _Icon; }
			set { _Icon = value; }
		}
		private uint _Sex;

		[ProtoMember(4, IsRequired = true, Name = @"Sex", DataFormat = DataFormat.TwosComplement)]
		public uint Sex
		{
			get { return _Sex; }
			set { _Sex = value; }
		}
		private uint _free1001;

		/// <summary>
		/// Each optional counter below follows the same pattern: a backing field, the next tag,
		/// TwosComplement varint encoding and a DefaultValue of 0, so adding one more means taking
		/// the next unused tag, 21.
		/// </summary>
		[ProtoMember(5, IsRequired = false, Name = @"free1001", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint free1001
		{
			get { return _free1001; }
			set { _free1001 = value; }
		}
		private uint _free1003;

		[ProtoMember(6, IsRequired = false, Name = @"free1003", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint free1003
		{
			get { return _free1003; }
			set { _free1003 = value; }
		}
		private uint _quick1002;

		[ProtoMember(7, IsRequired = false, Name = @"quick1002", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint quick1002
		{
			get { return _quick1002; }
			set { _quick1002 = value; }
		}
		private uint _quick1004;

		[ProtoMember(8, IsRequired = false, Name = @"quick1004", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint quick1004
		{
			get { return _quick1004; }
			set { _quick1004 = value; }
		}
		private uint _Level;

		[ProtoMember(9, IsRequired = false, Name = @"Level", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint Level
		{
			get { return _Level; }
			set { _Level = value; }
		}
		private uint _Scores;

		[ProtoMember(10, IsRequired = false, Name = @"Scores", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint Scores
		{
			get { return _Scores; }
			set { _Scores = value; }
		}
		private uint _HideScores;

		[ProtoMember(11, IsRequired = false, Name = @"HideScores", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint HideScores
		{
			get { return _HideScores; }
			set { _HideScores = value; }
		}
		private uint _sky1005;

		[ProtoMember(12, IsRequired = false, Name = @"sky1005", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint sky1005
		{
			get { return _sky1005; }
			set { _sky1005 = value; }
		}
		private uint _sky1006;

		[ProtoMember(13, IsRequired = false, Name = @"sky1006", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint sky1006
		{
			get { return _sky1006; }
			set { _sky1006 = value; }
		}
		private uint _cross1007;

		[ProtoMember(14, IsRequired = false, Name = @"cross1007", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint cross1007
		{
			get { return _cross1007; }
			set { _cross1007 = value; }
		}
		private uint _cross1008;

		[ProtoMember(15, IsRequired = false, Name = @"cross1008", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint cross1008
		{
			get { return _cross1008; }
			set { _cross1008 = value; }
		}
		private uint _insect1009;

		[ProtoMember(16, IsRequired = false, Name = @"insect1009", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint insect1009
		{
			get { return _insect1009; }
			set { _insect1009 = value; }
		}
		private uint _insect1010;

		[ProtoMember(17, IsRequired = false, Name = @"insect1010", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint insect1010
		{
			get { return _insect1010; }
			set { _insect1010 = value; }
		}
		private uint _live1201;

		[ProtoMember(18, IsRequired = false, Name = @"live1201", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint live1201
		{
			get { return _live1201; }
			set { _live1201 = value; }
		}
		private uint _MushRoom;

		/// <summary>
		/// MushRoom and JiangGuo continue the sequence at tags 19 and 20; 20 is the highest tag in
		/// this class.
		/// </summary>
		[ProtoMember(19, IsRequired = false, Name = @"MushRoom", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint MushRoom
		{
			get { return _MushRoom; }
			set { _MushRoom = value; }
		}
		private uint _JiangGuo;

		[ProtoMember(20, IsRequired = false, Name = @"JiangGuo", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
		public uint JiangGuo
		{
			get { return _JiangGuo; }
			set { _JiangGuo = value; }
		}
		/// <summary>
		/// Unknown fields above tag 20 sent by the server are kept here, so they survive a read
		/// followed by a write.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	
	[ProtoContract(Name = @"ReqCheckTeam")]
	[Serializable]
	public partial class ReqCheckTeam : IExtensible
	{
		
		/// <summary>
		/// The only member is required, so protobuf-net writes tag 1 even when OpenTime is 0.
		/// </summary>
		private uint _OpenTime;

		[ProtoMember(1, IsRequired = true, Name = @"OpenTime", DataFormat = DataFormat.TwosComplement)]
		public uint OpenTime
		{
			get { return _OpenTime; }
			set { _OpenTime = value; }
		}
		/// <summary>
		/// Extension store for any extra fields of this request, created on demand like those of
		/// the other messages.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
