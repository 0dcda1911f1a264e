/*
 * At application start, maps the site root into SetPath.Path, then calls LoadDics, then calls
 * AutoRun on the shared PublicClass instance. The other application and session handlers are
 * empty.
 */
using System;
using SearchEngine;
using SearchEngine.Segments;
using WebCode;

namespace ASP {
	[System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
	public class global_asax : System.Web.HttpApplication {

		void Application_Start(object sender, EventArgs e) {
			SearchEngine.Segments.SetPath.Path = Server.MapPath("/");
			SearchEngine.Segments.SegmentProcess.LoadDics();
			WebCode.PublicClass.GetInstance().AutoRun();
		}

		void Application_End(object sender, EventArgs e) {
		}

		void Application_Error(object sender, EventArgs e) {
		}

		void Session_Start(object sender, EventArgs e) {
		}

		void Session_End(object sender, EventArgs e) {
		}
		
	}
}
