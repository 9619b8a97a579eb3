// A plain stand-in for the game's score server, which is not rebuilt: a small HTTP listener on
// 127.0.0.1 at a free port. It prints each score it receives and answers with a short text built
// from it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class ScoreServer {

	public string Url;

	HttpListener listener = new HttpListener ();

	public ScoreServer () {
		TcpListener myProbe = new TcpListener (IPAddress.Loopback, 0);
		myProbe.Start ();
		Url = string.Format ("http://127.0.0.1:{0}/score/", ((IPEndPoint) myProbe.LocalEndpoint).Port);
		myProbe.Stop ();
		listener.Prefixes.Add (Url);
		listener.Start ();
		new Thread (Serve) { IsBackground = true }.Start ();
	}

	void Serve () {
		while (true) {
			HttpListenerContext myContext = listener.GetContext ();
			Console.WriteLine ("score server received " + myContext.Request.Url.Query);
			var q = myContext.Request.QueryString;
			byte[] myAnswer = Encoding.UTF8.GetBytes (string.Format ("score saved: level {0}, score {1}, map {2}, gravity {3}, link {4}",
				q ["level"], q ["score"], q ["map"], q ["grav"], q ["link"]));
			myContext.Response.OutputStream.Write (myAnswer, 0, myAnswer.Length);
			myContext.Response.Close ();
		}
	}
}
