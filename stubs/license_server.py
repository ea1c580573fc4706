# Stand-in for SMS Lite's licence server, for trying the launcher on this machine.
# It prints the registrations it is sent, refuses every licence check, and
# publishes an update only when started with a version and a setup file:
#   python3 stubs/license_server.py PORT [VERSION SETUP_FILE]
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

port = int(sys.argv[1])
version, setup = (sys.argv[2], sys.argv[3]) if len(sys.argv) > 3 else (None, None)
prefix = "/license/"


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body=b"", content_type="application/json"):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def body(self):
        if self.headers.get("Transfer-Encoding") != "chunked":
            return self.rfile.read(int(self.headers.get("Content-Length", 0)))
        data = b""
        while size := int(self.rfile.readline(), 16):
            data += self.rfile.read(size)
            self.rfile.readline()
        self.rfile.readline()
        return data

    def do_POST(self):
        sent = json.loads(self.body() or b"{}")
        if self.path == prefix + "register.php":
            print("registration:", json.dumps(sent, ensure_ascii=False), flush=True)
            self.answer(200)
        elif self.path == prefix + "check.php":
            print("licence check refused for hwid", sent.get("hwid"), flush=True)
            self.answer(200, json.dumps({"success": False}).encode())
        else:
            self.answer(404)

    def do_GET(self):
        if version and self.path == prefix + "update.php":
            url = "http://127.0.0.1:%d%s%s" % (port, prefix, os.path.basename(setup))
            self.answer(200, json.dumps({"version": version, "url": url}).encode())
        elif setup and self.path == prefix + os.path.basename(setup):
            with open(setup, "rb") as f:
                self.answer(200, f.read(), "application/octet-stream")
        else:
            self.answer(404)


HTTPServer(("127.0.0.1", port), Handler).serve_forever()
