using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The age selector's scene with its download panel, over the servers' stand-in on a free port,
/// which knows the account ana@example.com with password "secreto" and serves the files of a folder.
/// </summary>
public abstract class Shop : Fresh
{
	protected const string Email = "ana@example.com", Password = "secreto";
	protected readonly string ServedPath = Path.Combine(Path.GetTempPath(), "workbooks-served-" + Guid.NewGuid().ToString("N"));
	protected readonly ServersStandIn servers;
	protected AgeSelectorScript selector;
	protected panelDescargasScript panel;

	protected Shop()
	{
		Directory.CreateDirectory(ServedPath);
		servers = new ServersStandIn(FreePort(), ServedPath, new Dictionary<string, string> { [Email] = Password });
		Environment.SetEnvironmentVariable("UNITY_HTTP_SERVER", servers.Url);
		var steps = new DBManager().CreateDatabase();
		while (steps.MoveNext()) { }
		GameState.Instance.HasInternet = true;
	}

	public override void Dispose()
	{
		servers.Dispose();
		base.Dispose();
		try { Directory.Delete(ServedPath, true); } catch (IOException) { }
	}

	/// <summary>Chooses the language, as the language selector stores it.</summary>
	protected static void Language(string code)
	{
		GameState.Instance.ActiveUserLanguaje = code;
		new DBManager().updateLanguaje();
	}

	/// <summary>Serves a zip of these files at that path, and the book's version file.</summary>
	protected void ServePack(string path, params string[] entries)
	{
		string zip = Path.Combine(ServedPath, path);
		Directory.CreateDirectory(Path.GetDirectoryName(zip));
		using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
			foreach (var entry in entries)
				using (var writer = new StreamWriter(archive.CreateEntry(entry).Open()))
					writer.Write(entry);
	}

	protected void ServeVersion(string path, int version)
	{
		string file = Path.Combine(ServedPath, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, version.ToString());
	}

	protected void OpenAgeSelector()
	{
		selector = new GameObject("AgeSelector").AddComponent<AgeSelectorScript>();
		Fill(selector);
		selector.selectedImages = new List<Texture> { new Texture(), new Texture() };
		selector.btnsDemo = new List<GameObject> { new GameObject("demo1"), new GameObject("demo2") };
		selector.downloadPanel.SetActive(false);
		panel = selector.downloadPanel.AddComponent<panelDescargasScript>();
		Fill(panel);
		panel.forImages = selector;
		Engine.Run(0.2f);
	}

	/// <summary>Logs in through the user panel and waits for the answer and the update check.</summary>
	protected void LogIn(string email, string password)
	{
		selector.mail.text = email;
		selector.password.text = password;
		selector.login();
		Engine.Frame();
		Engine.RunUntil(() => !selector.userPanelState.activeSelf, 10f);
	}
}
