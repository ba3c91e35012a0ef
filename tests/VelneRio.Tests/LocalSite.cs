/*
 * Serves canned pages for tests over HTTP on the loopback address. The constructor picks a free
 * port, starts the listener, and starts a background thread that accepts requests and gives each
 * one its own thread. Html and Add fill a shared page table that those threads read, so pages can
 * be added while the site is running. Each request is logged in Requests before it is answered.
 * Dispose stops the listener, which ends the accept loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace VelneRio.Tests
{
	/// <summary>
	/// Pages the tests write, served from an HttpListener on 127.0.0.1 and a free port. A page is
	/// found by its path and query first, then by its path alone; anything else is a 404 page.
	/// </summary>
	internal sealed class LocalSite : IDisposable
	{
		private readonly HttpListener _listener;
		private readonly Thread _thread;
		private readonly ConcurrentDictionary<string, Page> _pages = new ConcurrentDictionary<string, Page>();

		public LocalSite()
		{
			// Binding a TcpListener to port 0 and releasing it finds a free port, but another
			// process may take that port before HttpListener starts. So up to six attempts are
			// made, and the sixth failure propagates.
			for (var attempt = 0; ; attempt++)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				_listener = new HttpListener();
				_listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
				try
				{
					_listener.Start();
					break;
				}
				catch (Exception) when (attempt < 5)
				{
					_listener.Close();
				}
			}
			_thread = new Thread(Serve) { IsBackground = true };
			_thread.Start();
		}

		public int Port { get; }

		public string Root => $"http://127.0.0.1:{Port}/";

		/// <summary>Every path and query asked for, in order.</summary>
		public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

		public string Url(string pathAndQuery) => Root + pathAndQuery.TrimStart('/');

		public LocalSite Html(string pathAndQuery, string body, int status = 200, params string[] headers)
		{
			return Add(pathAndQuery, status, "text/html; charset=utf-8", body, headers);
		}

		public LocalSite Add(string pathAndQuery, int status, string contentType, string body, params string[] headers)
		{
			// Every key starts with exactly one slash, matching request paths. Adding a path that
			// already exists replaces its page.
			_pages["/" + pathAndQuery.TrimStart('/')] = new Page { Status = status, ContentType = contentType, Body = body ?? string.Empty, Headers = headers };
			return this;
		}

		public void Dispose()
		{
			try
			{
				_listener.Stop();
				_listener.Close();
			}
			catch (Exception)
			{
			}
		}

		private void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = _listener.GetContext();
				}
				catch (Exception)
				{
					// GetContext throws once Dispose stops the listener, and returning here ends
					// the thread.
					return;
				}
				// A thread of its own per request: the crawler's workers hold the pool's threads.
				new Thread(() => Answer(context)) { IsBackground = true }.Start();
			}
		}

		private void Answer(HttpListenerContext context)
		{
			try
			{
				var pathAndQuery = context.Request.Url.PathAndQuery;
				Requests.Enqueue(pathAndQuery);
				// A request for /page?x=1 that has no exact entry falls back to the page added as
				// /page.
				if (!_pages.TryGetValue(pathAndQuery, out var page) && !_pages.TryGetValue(context.Request.Url.AbsolutePath, out page))
					page = new Page { Status = 404, ContentType = "text/html; charset=utf-8", Body = "<html><head></head><body>missing</body></html>", Headers = new string[0] };
				var response = context.Response;
				response.StatusCode = page.Status;
				response.ContentType = page.ContentType;
				response.KeepAlive = false;
				foreach (var header in page.Headers)
				{
					// Headers are given as "Name: value" and split at the first colon, so
					// "Refresh: 7; url=/later" sends Refresh with the value "7; url=/later".
					var colon = header.IndexOf(':');
					response.AppendHeader(header.Substring(0, colon), header.Substring(colon + 1).Trim());
				}
				var bytes = Encoding.UTF8.GetBytes(page.Body);
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
				response.Close();
			}
			catch (Exception)
			{
			}
		}

		private sealed class Page
		{
			public int Status;
			public string ContentType;
			public string Body;
			public IList<string> Headers;
		}
	}
}
