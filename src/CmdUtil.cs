using System;
using System.IO;
using ProtoBuf;

namespace Protocol.Bussiness
{
	/// <summary>
	/// The package codec the client and the servers share: [uint length][uint cmd][protobuf body],
	/// big-endian through ByteArray; length counts the cmd and the body. One package is an HTTP
	/// reply's whole body, or one frame on a team/room TCP connection.
	/// </summary>
	public class CmdUtil
	{
		/// <summary>Reads the package held in bytes (from its start).</summary>
		public static ReceivePackage ParseCmd(ByteArray bytes)
		{
			bytes.position = 0;
			ReceivePackage pack = new ReceivePackage();
			uint length = bytes.ReadUnsignedInt();
			pack.CmdID = (int)bytes.ReadUnsignedInt();
			int bodyLength = (int)length - 4;
			pack.Body = bodyLength > 0 ? bytes.ReadBytes(bodyLength) : new byte[0];
			return pack;
		}

		/// <summary>Packs cmd and body (null: no body) into one package.</summary>
		public static byte[] Pack(int cmd, object body)
		{
			MemoryStream stream = new MemoryStream();
			if (body != null)
			{
				Serializer.NonGeneric.Serialize(stream, body);
			}
			byte[] bodyBytes = stream.ToArray();
			ByteArray bytes = new ByteArray();
			bytes.WriteUnsignedInt((uint)(bodyBytes.Length + 4));
			bytes.WriteUnsignedInt((uint)cmd);
			if (bodyBytes.Length > 0)
			{
				bytes.WriteBytes(bodyBytes, 0, bodyBytes.Length);
			}
			return bytes.ToArray();
		}

		/// <summary>Size of the whole package starting at buffer[offset], or -1 while fewer than that many bytes are there.</summary>
		public static int FrameSize(byte[] buffer, int offset, int count)
		{
			if (count < 4)
			{
				return -1;
			}
			int size = 4 + ((buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3]);
			return count >= size ? size : -1;
		}
	}

	/// <summary>One received package: its command and protobuf body.</summary>
	public class ReceivePackage
	{
		public int CmdID;
		public byte[] Body;

		/// <summary>A fresh stream over the body on each call, so several listeners can read it.</summary>
		public Stream BodyStream
		{
			get { return new MemoryStream(Body ?? new byte[0]); }
		}
	}

	/// <summary>RetErrorMsg.RetCode values of the HTTP server (reply CmdID 4).</summary>
	public class LoginServerErrorCode
	{
		public const uint ErrorCodeNotExist = 1;	// 账号不存在 (or no session)
		public const uint ErrorCodePass = 2;		// 密码错误, Params = attempts left
		public const uint ErrorCodeMaxErr = 3;		// 错误次数已达上限
		public const uint ErrorCodeWhiteList = 4;	// 维护中, account not on the white list
		public const uint ErrorCodeSurvivalBattleRankError = 5;
		public const uint ErrorCodeObjNum = 6;		// 入场券不足
	}
}
