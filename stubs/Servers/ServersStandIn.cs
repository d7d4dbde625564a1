// Stand-in for every server the scripts call, on 127.0.0.1 and a given port; UNITY_HTTP_SERVER points
// the scripts at it. It works from the request's path and form, whatever host the URL names:
// - POSTs with a "function" field are the shop's sign-in and billing (getUser, getBooksBought,
//   setDevice, delDevice), answered AES-encrypted with the key and IV the scripts hold;
// - other requests are files of the folder given, by path (book packs, version files): 404 for a
//   file that is not there, and 200 with no body for anything else (the connectivity check).
// An account bought nothing unless a caller of AddPurchase (a test) has added a purchase.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public sealed class ServersStandIn : IDisposable
{
	// The protocol's constants, as the scripts hold them.
	const string Salt = "YOUR_SALT";
	static readonly byte[] Key = Encoding.ASCII.GetBytes("YOUR_AES_KEY_16B");
	static readonly byte[] IV = Encoding.ASCII.GetBytes("YOUR_AES_IV_16BY");

	sealed class Purchase
	{
		public string isbn, expiration, id_order_detail, book;
		public List<string> devices = new List<string>();
	}

	readonly HttpListener listener = new HttpListener();
	readonly string files;
	readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
	readonly Dictionary<string, List<Purchase>> purchases = new Dictionary<string, List<Purchase>>();
	readonly object gate = new object();
	int nextOrder = 1;

	/// <summary>Every shop call received: its function and fields, in order.</summary>
	public readonly List<Dictionary<string, string>> Calls = new List<Dictionary<string, string>>();

	/// <summary>Serves on 127.0.0.1:port the files of that folder, and the accounts given as email and password.</summary>
	public ServersStandIn(int port, string filesFolder, IDictionary<string, string> accounts)
	{
		files = Path.GetFullPath(filesFolder ?? ".");
		foreach (var account in accounts)
		{
			passwords[account.Key] = account.Value;
			purchases[account.Key] = new List<Purchase>();
		}
		Url = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public string Url { get; }

	/// <summary>A purchase of the book for the account, expiring at that Unix time, active on these devices.</summary>
	public void AddPurchase(string email, string isbn, long expiration, string book, params string[] devices)
	{
		lock (gate)
			purchases[email].Add(new Purchase { isbn = isbn, expiration = expiration.ToString(), id_order_detail = (nextOrder++).ToString(), book = book, devices = devices.ToList() });
	}

	/// <summary>The devices that the account's purchase of the book is active on.</summary>
	public string[] Devices(string email, string isbn)
	{
		lock (gate)
			return purchases[email].Single(p => p.isbn == isbn).devices.ToArray();
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync().ConfigureAwait(false);
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				Answer(context);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				context.Response.StatusCode = 500;
			}
			context.Response.Close();
		}
	}

	void Answer(HttpListenerContext context)
	{
		var request = context.Request;
		var form = new Dictionary<string, string>();
		if (request.HttpMethod == "POST")
			using (var reader = new StreamReader(request.InputStream))
				foreach (var pair in reader.ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					var parts = pair.Split('=', 2);
					form[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : "";
				}
		if (form.ContainsKey("function"))
		{
			lock (gate)
			{
				Calls.Add(form);
				var answer = Shop(form);
				if (answer == null)
				{
					context.Response.StatusCode = 403;
					return;
				}
				Write(context, Encrypt(answer));
			}
			return;
		}
		string path = Path.GetFullPath(Path.Combine(files, WebUtility.UrlDecode(request.Url.AbsolutePath).TrimStart('/')));
		if (path.StartsWith(files + Path.DirectorySeparatorChar) && File.Exists(path))
			Write(context, File.ReadAllBytes(path));
		else if (Path.HasExtension(path))
			context.Response.StatusCode = 404;
	}

	static void Write(HttpListenerContext context, byte[] body)
	{
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
	}

	/// <summary>The shop's answer as JSON text, or null when the token does not match.</summary>
	string Shop(Dictionary<string, string> form)
	{
		string Field(string name) => form.TryGetValue(name, out var value) ? value : "";
		switch (Field("function"))
		{
			case "getUser":
				string user = Field("user");
				if (Field("token") != Md5(Salt + user + Field("passwd")))
					return null;
				if (!passwords.TryGetValue(user, out var password) || Md5(Salt + password) != Field("passwd"))
					return "[]";
				return "[" + JsonSerializer.Serialize(new Dictionary<string, string> { ["id_customer"] = CustomerId(user) }) + "]";
			case "getBooksBought":
				string id = Field("id_customer");
				if (Field("token") != Md5(Salt + id))
					return null;
				var bought = passwords.Keys.Where(e => CustomerId(e) == id).SelectMany(e => purchases[e]);
				return JsonSerializer.Serialize(bought, new JsonSerializerOptions { IncludeFields = true });
			case "setDevice":
			case "delDevice":
				string order = Field("id_order_detail"), device = Field("device");
				bool set = Field("function") == "setDevice";
				if (Field("token") != Md5(Salt + order + (set ? "" : device)))
					return null;
				foreach (var purchase in purchases.Values.SelectMany(p => p).Where(p => p.id_order_detail == order))
				{
					purchase.devices.Remove(device);
					if (set)
						purchase.devices.Add(device);
				}
				return "[]";
			default:
				return null;
		}
	}

	string CustomerId(string email)
	{
		return (passwords.Keys.ToList().IndexOf(email) + 1).ToString();
	}

	static string Md5(string text)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(text))).ToLowerInvariant();
	}

	static byte[] Encrypt(string text)
	{
		using (var aes = Aes.Create())
		{
			aes.Key = Key;
			aes.IV = IV;
			aes.Mode = CipherMode.CBC;
			return aes.CreateEncryptor().TransformFinalBlock(Encoding.ASCII.GetBytes(text), 0, text.Length);
		}
	}

	public void Dispose()
	{
		listener.Close();
	}

	/// <summary>servers --port N --files FOLDER [--account EMAIL:PASSWORD ...]; runs until stopped.</summary>
	public static void Main(string[] args)
	{
		int port = 8080;
		string folder = ".";
		var accounts = new Dictionary<string, string>();
		for (int i = 0; i + 1 < args.Length; i += 2)
			switch (args[i])
			{
				case "--port": port = int.Parse(args[i + 1]); break;
				case "--files": folder = args[i + 1]; break;
				case "--account":
					var parts = args[i + 1].Split(':', 2);
					accounts[parts[0]] = parts[1];
					break;
			}
		using (var servers = new ServersStandIn(port, folder, accounts))
		{
			Console.WriteLine("Serving on " + servers.Url + " the files of " + Path.GetFullPath(folder) + "; set UNITY_HTTP_SERVER=" + servers.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
