# Stand-in for the hosting control panel's JSON API, for tests and tries only (the panel can't be had
# here): an HTTPS server on localhost:2087 that answers GET /json-api/loadavg with the first three
# fields of /proc/loadavg, or of the file named by LOADAVG_FILE, behind Basic auth.
# Usage: loadavg_server.py USER PASSWORD CERT KEY
import base64, http.server, json, os, ssl, sys

user, password, cert, key = sys.argv[1:5]
expected = "Basic " + base64.b64encode((user + ":" + password).encode()).decode()


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        if self.path != "/json-api/loadavg":
            return self.reply(404, b"")
        if self.headers.get("Authorization") != expected:
            return self.reply(401, b"", ("WWW-Authenticate", 'Basic realm="stand-in"'))
        with open(os.environ.get("LOADAVG_FILE", "/proc/loadavg")) as f:
            one, five, fifteen = f.read().split()[:3]
        self.reply(200, json.dumps({"one": one, "five": five, "fifteen": fifteen}).encode(),
                   ("Content-Type", "application/json"))

    def reply(self, status, body, *headers):
        self.send_response(status)
        for name, value in headers:
            self.send_header(name, value)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


server = http.server.ThreadingHTTPServer(("localhost", 2087), Handler)
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(cert, key)
server.socket = context.wrap_socket(server.socket, server_side=True)
server.serve_forever()
