// Stands in for the web server that hosts the simulator web service (GetSimulators.asmx beside
// this file). Debian's xsp4 cannot start on this Mono (the TLS types its server class names are
// gone from Mono.Security), so this host takes requests on 127.0.0.1 with HttpListener and hands
// them to ASP.NET (System.Web) running in the served folder, as xsp4 would.
//   mono bin/SimulatorService.exe --port 8089 --root <folder of GetSimulators.asmx>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace SimulatorService
{
	public class Program
	{
		public static int Main(string[] args)
		{
			int iPort = 8089;
			string strRoot = Directory.GetCurrentDirectory();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port")
					iPort = int.Parse(args[i + 1]);
				else if (args[i] == "--root")
					strRoot = Path.GetFullPath(args[i + 1]);
			}

			AspNetHost pHost = (AspNetHost)ApplicationHost.CreateApplicationHost(typeof(AspNetHost), "/", strRoot);

			HttpListener pListener = new HttpListener();
			// Listens on the loopback address only, so other machines cannot reach it; xsp4
			// listens on all addresses unless --address is given.
			pListener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
			pListener.Start();
			Console.WriteLine("Listening on http://127.0.0.1:" + iPort + "/ serving " + strRoot);

			while (true)
			{
				HttpListenerContext pContext = pListener.GetContext();
				ThreadPool.QueueUserWorkItem(delegate { Answer(pHost, pContext); });
			}
		}

		private static void Answer(AspNetHost In_Host, HttpListenerContext In_Context)
		{
			HttpListenerRequest pRequest = In_Context.Request;
			HttpListenerResponse pResponse = In_Context.Response;
			try
			{
				MemoryStream pBody = new MemoryStream();
				pRequest.InputStream.CopyTo(pBody);
				string[] pHeaders = new string[pRequest.Headers.Count * 2];
				for (int i = 0; i < pRequest.Headers.Count; i++)
				{
					pHeaders[2 * i] = pRequest.Headers.GetKey(i);
					pHeaders[2 * i + 1] = pRequest.Headers.Get(i);
				}

				AspNetResponse pAnswer = In_Host.Process(pRequest.HttpMethod, pRequest.Url.AbsolutePath, pRequest.Url.Query.TrimStart('?'), pHeaders, pBody.ToArray());

				pResponse.StatusCode = pAnswer.m_iStatus;
				for (int i = 0; i + 1 < pAnswer.m_Headers.Count; i += 2)
				{
					if (string.Equals(pAnswer.m_Headers[i], "Content-Type", StringComparison.OrdinalIgnoreCase))
						pResponse.ContentType = pAnswer.m_Headers[i + 1];
					else if (!string.Equals(pAnswer.m_Headers[i], "Content-Length", StringComparison.OrdinalIgnoreCase))
						pResponse.AddHeader(pAnswer.m_Headers[i], pAnswer.m_Headers[i + 1]);
				}
				pResponse.ContentLength64 = pAnswer.m_Body.Length;
				pResponse.OutputStream.Write(pAnswer.m_Body, 0, pAnswer.m_Body.Length);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				pResponse.StatusCode = 500;
			}
			pResponse.Close();
		}
	}

	[Serializable]
	public class AspNetResponse
	{
		public int m_iStatus = 200;
		public List<string> m_Headers = new List<string>();
		public byte[] m_Body;
	}

	/// <summary>
	/// Lives in the ASP.NET application's domain and runs one request through HttpRuntime.
	/// </summary>
	public class AspNetHost : MarshalByRefObject
	{
		public AspNetResponse Process(string In_strVerb, string In_strPath, string In_strQuery, string[] In_Headers, byte[] In_Body)
		{
			AspNetResponse pAnswer = new AspNetResponse();
			MemoryStream pOut = new MemoryStream();
			WorkerRequest pWorker = new WorkerRequest(In_strVerb, In_strPath, In_strQuery, In_Headers, In_Body, pAnswer, pOut);
			HttpRuntime.ProcessRequest(pWorker);
			pWorker.m_Done.WaitOne();
			pAnswer.m_Body = pOut.ToArray();
			return pAnswer;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	public class WorkerRequest : SimpleWorkerRequest
	{
		string m_strVerb;
		string[] m_Headers;
		byte[] m_Body;
		AspNetResponse m_Answer;
		MemoryStream m_Out;
		public ManualResetEvent m_Done = new ManualResetEvent(false);

		public WorkerRequest(string In_strVerb, string In_strPath, string In_strQuery, string[] In_Headers, byte[] In_Body, AspNetResponse In_Answer, MemoryStream In_Out)
			: base(In_strPath.TrimStart('/'), In_strQuery, new StringWriter())
		{
			m_strVerb = In_strVerb;
			m_Headers = In_Headers;
			m_Body = In_Body;
			m_Answer = In_Answer;
			m_Out = In_Out;
		}

		public override string GetHttpVerbName()
		{
			return m_strVerb;
		}

		public override string GetKnownRequestHeader(int index)
		{
			return GetUnknownRequestHeader(GetKnownRequestHeaderName(index));
		}

		public override string GetUnknownRequestHeader(string name)
		{
			for (int i = 0; i + 1 < m_Headers.Length; i += 2)
			{
				if (string.Equals(m_Headers[i], name, StringComparison.OrdinalIgnoreCase))
					return m_Headers[i + 1];
			}
			return null;
		}

		public override string[][] GetUnknownRequestHeaders()
		{
			List<string[]> pHeaders = new List<string[]>();
			for (int i = 0; i + 1 < m_Headers.Length; i += 2)
			{
				if (GetKnownRequestHeaderIndex(m_Headers[i]) < 0)
					pHeaders.Add(new string[] { m_Headers[i], m_Headers[i + 1] });
			}
			return pHeaders.ToArray();
		}

		public override byte[] GetPreloadedEntityBody()
		{
			return m_Body;
		}

		public override bool IsEntireEntityBodyIsPreloaded()
		{
			return true;
		}

		public override void SendStatus(int statusCode, string statusDescription)
		{
			// Only the code is kept and the description ASP.NET passes is dropped, unlike xsp4,
			// which sends it in the status line.
			m_Answer.m_iStatus = statusCode;
		}

		public override void SendKnownResponseHeader(int index, string value)
		{
			SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
		}

		public override void SendUnknownResponseHeader(string name, string value)
		{
			m_Answer.m_Headers.Add(name);
			m_Answer.m_Headers.Add(value);
		}

		public override void SendResponseFromMemory(byte[] data, int length)
		{
			m_Out.Write(data, 0, length);
		}

		public override void EndOfRequest()
		{
			m_Done.Set();
		}
	}
}
