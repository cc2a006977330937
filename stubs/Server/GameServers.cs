// Stand-in for the game's servers: the resource server, the user/file server and the app server.
// It is not the real back end. On 127.0.0.1 only, it serves a folder over HTTP (404 for what is
// missing), saves the multipart field "file" posted to file_server/img_upload.php (into
// file_server/upload/) and file_server/log_upload.php (into file_server/log/), and on its TCP port
// sends every byte it receives back, so each frame comes back as it was sent.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public sealed class GameServers : IDisposable
{
	readonly WebApplication web;
	readonly TcpListener app;

	/// <summary>The folder served; it can be changed while running.</summary>
	public string Root;

	public GameServers(string root, int httpPort, int appPort)
	{
		Root = Path.GetFullPath(root);
		var builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.UseUrls("http://127.0.0.1:" + httpPort);
		web = builder.Build();
		web.MapPost("/file_server/img_upload.php", request => Save(request, "upload"));
		web.MapPost("/file_server/log_upload.php", request => Save(request, "log"));
		web.MapGet("/{**path}", Serve);
		web.StartAsync().Wait();
		app = new TcpListener(IPAddress.Loopback, appPort);
		app.Start();
		Task.Run(Accept);
	}

	async Task Serve(HttpContext context)
	{
		string path = Path.GetFullPath(Path.Combine(Root, context.Request.Path.Value.TrimStart('/')));
		if (!path.StartsWith(Root + Path.DirectorySeparatorChar) || !File.Exists(path))
		{
			context.Response.StatusCode = 404;
			return;
		}
		await context.Response.Body.WriteAsync(await File.ReadAllBytesAsync(path));
	}

	async Task Save(HttpContext context, string folder)
	{
		var form = await context.Request.ReadFormAsync();
		var file = form.Files["file"];
		if (file == null)
		{
			context.Response.StatusCode = 400;
			return;
		}
		string dir = Path.Combine(Root, "file_server", folder);
		Directory.CreateDirectory(dir);
		using (var output = File.Create(Path.Combine(dir, Path.GetFileName(file.FileName))))
			await file.CopyToAsync(output);
	}

	async Task Accept()
	{
		try
		{
			while (true)
			{
				var client = await app.AcceptTcpClientAsync();
				_ = Task.Run(() => Echo(client));
			}
		}
		catch (Exception)
		{
			// The listener stopped.
		}
	}

	static async Task Echo(TcpClient client)
	{
		using (client)
		{
			var stream = client.GetStream();
			var buffer = new byte[4096];
			int n;
			try
			{
				while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
					await stream.WriteAsync(buffer, 0, n);
			}
			catch (IOException)
			{
			}
		}
	}

	public void Dispose()
	{
		app.Stop();
		web.StopAsync().Wait();
		web.DisposeAsync().AsTask().Wait();
	}

	/// <summary>Serves the www folder beside the program (or the folder given) until stopped.</summary>
	static void Main(string[] args)
	{
		string root = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "www");
		using (var servers = new GameServers(root, 18080, 18081))
		{
			Console.WriteLine("Servers' stand-in on 127.0.0.1: HTTP 18080, app 18081, serving " + root);
			servers.web.WaitForShutdownAsync().Wait();
		}
	}
}
