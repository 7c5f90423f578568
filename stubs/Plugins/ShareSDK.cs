// Stand-in for the ShareSDK Unity plug-in (cn.sharesdk.unity3d). There is no share platform
// here: a plain stand-in that answers each ShareContent request through shareHandler on the next
// frame, computed from the request: Fail (with error_code and error_msg) when the content lacks
// what its share type needs (an existing image file for type 2, a url and title for type 4, some
// text otherwise), else Success with the shared content echoed back.
using System.Collections;
using System.IO;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum PlatformType { SinaWeibo, QZone, WeChat, WeChatMoments, QQ }

	public enum ResponseState { Success, Fail, Cancel }

	public class ShareContent
	{
		internal Hashtable fields = new Hashtable();

		public void SetText(string text) { fields["text"] = text; }
		public void SetTitle(string title) { fields["title"] = title; }
		public void SetUrl(string url) { fields["url"] = url; }
		public void SetComment(string comment) { fields["comment"] = comment; }
		public void SetImageUrl(string imageUrl) { fields["imageUrl"] = imageUrl; }
		public void SetImagePath(string imagePath) { fields["imagePath"] = imagePath; }
		/// <summary>2 shares an image, 4 a web page.</summary>
		public void SetShareType(int shareType) { fields["type"] = shareType; }
	}

	public class ShareSDK : MonoBehaviour
	{
		public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

		public EventHandler shareHandler;
		int _reqID;

		/// <summary>Starts a share; its answer comes through shareHandler. Returns the request id.</summary>
		public int ShareContent(PlatformType platform, ShareContent content)
		{
			int reqID = ++_reqID;
			StartCoroutine(Answer(reqID, platform, new Hashtable(content.fields)));
			return reqID;
		}

		IEnumerator Answer(int reqID, PlatformType platform, Hashtable request)
		{
			yield return null;
			string missing = Missing(request);
			Hashtable result = new Hashtable();
			ResponseState state;
			if (missing != null)
			{
				state = ResponseState.Fail;
				result["error_code"] = -1;
				result["error_msg"] = "分享内容缺少" + missing;
			}
			else
			{
				state = ResponseState.Success;
				foreach (DictionaryEntry e in request) result[e.Key] = e.Value;
				result["platform"] = platform.ToString();
			}
			if (shareHandler != null) shareHandler(reqID, state, platform, result);
		}

		static string Missing(Hashtable request)
		{
			int type = request["type"] is int t ? t : 0;
			if (type == 2)
			{
				string path = request["imagePath"] as string;
				return string.IsNullOrEmpty(path) || !File.Exists(path) ? "图片" : null;
			}
			if (type == 4)
			{
				if (string.IsNullOrEmpty(request["url"] as string)) return "链接";
				if (string.IsNullOrEmpty(request["title"] as string)) return "标题";
				return null;
			}
			return string.IsNullOrEmpty(request["text"] as string) ? "文字" : null;
		}
	}
}
