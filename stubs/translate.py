# Stand-in for the online translation service that /admin/dynamic.aspx calls (setting TranslateUrl).
# The real service can't be had here: this plain stand-in answers GET /translate?q=TEXT on 127.0.0.1
# with the text itself, latin words lower-cased and joined by '-', as a URL-ready "translation".
import re, sys, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        q = urllib.parse.parse_qs(urllib.parse.urlparse(self.path).query).get("q", [""])[0]
        body = "-".join(re.findall(r"\w+", q.lower())).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass

ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
