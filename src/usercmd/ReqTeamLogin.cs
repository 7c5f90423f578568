/*
 * Builds the team server login request, a protobuf-net message with two optional strings: the name
 * at tag 1 and the key at tag 2.
 */
namespace usercmd
{
	/// <summary>Team server login: the player's name and the key the gate address reply (RetGateAddr) gave.</summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ReqTeamLogin")]
	public class ReqTeamLogin : global::ProtoBuf.IExtensible
	{
		private string _Name = "";
		private string _Key = "";

		/// <summary>
		/// With DefaultValue("") protobuf-net leaves an empty string out of the output, so an empty
		/// name or key is not sent at all.
		/// </summary>
		[global::System.ComponentModel.DefaultValue("")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		[global::System.ComponentModel.DefaultValue("")]
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Key", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Key
		{
			get { return _Key; }
			set { _Key = value; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
