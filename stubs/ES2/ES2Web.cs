// Stand-in for Easy Save 2's ES2Web: uploads, downloads and deletes one tag's data at a URL whose query names
// webfilename, webusername, webpassword and tag, through UnityEngine.WWW. The request adds "&mode=upload|download|
// delete"; an upload posts the field "data" (base64 of the tag's bytes), a download's reply is that base64; a reply
// "ES2ERROR:<code>:<message>" is a logical error, a failed request is error code "00".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ES2Web
{
	readonly string url;
	readonly string tag;
	byte[] downloaded;

	public bool isError { get; private set; }
	public string error { get; private set; } = "";
	public string errorCode { get; private set; } = "";

	public ES2Web(string url)
	{
		this.url = url;
		tag = ES2.TagOf(url);
	}

	public IEnumerator Upload<T>(T data)
	{
		return Request("upload", w => w.Write(data));
	}

	public IEnumerator Upload<T>(List<T> data)
	{
		return Request("upload", w => w.WriteList(data));
	}

	public IEnumerator Download()
	{
		return Request("download", null);
	}

	public IEnumerator Delete()
	{
		return Request("delete", null);
	}

	public T Load<T>(string tag)
	{
		return Downloaded(tag).Read<T>();
	}

	public List<T> LoadList<T>(string tag)
	{
		return Downloaded(tag).ReadList<T>();
	}

	ES2Reader Downloaded(string tag)
	{
		ES2.Ready();
		if (downloaded == null || tag != this.tag)
			throw new InvalidOperationException("ES2Web: the tag '" + tag + "' has not been downloaded.");
		return new ES2Reader(downloaded);
	}

	IEnumerator Request(string mode, Action<ES2Writer> write)
	{
		ES2.Ready();
		WWW www;
		if (write != null)
		{
			var writer = new ES2Writer();
			write(writer);
			var form = new WWWForm();
			form.AddField("data", Convert.ToBase64String(writer.ToArray()));
			www = new WWW(url + "&mode=" + mode, form);
		}
		else
			www = new WWW(url + "&mode=" + mode);
		yield return www;
		isError = false;
		error = errorCode = "";
		if (!string.IsNullOrEmpty(www.error))
		{
			isError = true;
			errorCode = "00";
			error = www.error;
			yield break;
		}
		string text = www.text ?? "";
		if (text.StartsWith("ES2ERROR:"))
		{
			string[] parts = text.Split(new[] { ':' }, 3);
			isError = true;
			errorCode = parts[1];
			error = parts.Length > 2 ? parts[2] : "";
		}
		else if (mode == "download")
			downloaded = Convert.FromBase64String(text.Trim());
	}
}
