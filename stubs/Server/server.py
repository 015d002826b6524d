# Stand-in for the radio/TV station's HTTPS servers (stream.station.example,
# tvchannel.example, media.example), used by stubs/with-server.
# Usage: python3 server.py CERTFILE KEYFILE [PORT]   (binds 127.0.0.1, default port 443)
import json
import os
import ssl
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "data.json")) as f:
    DATA = json.load(f)
VIDEOS = {v["_id"]: dict(v) for v in DATA["videos"]}
CONTACTS = []
LOCK = threading.Lock()


def video_json(v):
    out = dict(v)
    out["DirectoryHTML"] = "https://tvchannel.example/media/%s.mp4" % v["_id"]
    out.setdefault("ImageURLHTML", "https://tvchannel.example/media/%s.jpg" % v["_id"])
    out["NoViews"] = int(v.get("NoViews", 0))
    return out


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, fmt, *args):
        pass

    def send(self, status, body, ctype="application/json"):
        if not isinstance(body, bytes):
            body = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    def target(self):
        host = (self.headers.get("Host") or "").split(":")[0].lower()
        url = urlsplit(self.path)
        return host, url.path.rstrip("/") or "/", parse_qs(url.query)

    def do_GET(self):
        host, path, query = self.target()
        if host == "stream.station.example" and path == "/status-json.xsl":
            return self.send(200, {"icestats": {"source": dict(DATA["station"])}})
        if host == "tvchannel.example":
            if path == "/api/Channels":
                return self.send(200, DATA["channels"])
            with LOCK:
                videos = [video_json(v) for v in VIDEOS.values()]
            if path == "/api/Video":
                if "channel" in query:
                    ch = query["channel"][0]
                    return self.send(200, [v for v in videos if str(v.get("channel")) == ch])
                if "search" in query:
                    text = query["search"][0].lower()
                    return self.send(200, [v for v in videos if text in v["Name"].lower()
                                           or text in v["Description"].lower()])
                return self.send(200, videos)
            if path.startswith("/api/Video/"):
                vid = path[len("/api/Video/"):]
                match = [v for v in videos if v["_id"] == vid]
                if match:
                    return self.send(200, match[0])
                return self.send(404, {"error": "no such video"})
            if path.startswith("/media/") and path.endswith(".mp4"):
                vid = path[len("/media/"):-len(".mp4")]
                if vid in VIDEOS:
                    pattern = ("%s-sample-video-" % vid).encode()
                    body = (pattern * (65536 // len(pattern) + 1))[:65536]
                    return self.send(200, body, "video/mp4")
        self.send(404, {"error": "not found"})

    do_HEAD = do_GET

    def do_POST(self):
        host, path, _ = self.target()
        length = int(self.headers.get("Content-Length") or 0)
        raw = self.rfile.read(length) if length else b""
        try:
            body = json.loads(raw or b"{}")
        except ValueError:
            return self.send(400, {"error": "bad JSON"})
        if not isinstance(body, dict):
            return self.send(400, {"error": "expected a JSON object"})
        if host == "media.example" and path == "/api/Video":
            auth = body.get("Auth")
            if not isinstance(auth, str) or not auth:
                return self.send(401, {"error": "unauthorised"})
            vid = body.get("VideoID")
            with LOCK:
                if vid not in VIDEOS:
                    return self.send(404, {"error": "no such video"})
                VIDEOS[vid]["NoViews"] = int(VIDEOS[vid].get("NoViews", 0)) + 1
                views = VIDEOS[vid]["NoViews"]
            return self.send(200, {"Posted": True, "NoViews": views})
        if host == "tvchannel.example" and path == "/api/Contact":
            fields = ("FirstName", "LastName", "Email", "Subscribe", "Message")
            msg = {k: body.get(k) for k in fields}
            with LOCK:
                CONTACTS.append(msg)
            print("Contact message: " + json.dumps(msg), flush=True)
            return self.send(200, {"Posted": True})
        self.send(404, {"error": "not found"})


class Server(ThreadingHTTPServer):
    daemon_threads = True

    def handle_error(self, request, client_address):
        if not isinstance(sys.exc_info()[1], (ssl.SSLError, ConnectionError)):
            super().handle_error(request, client_address)


def main():
    if len(sys.argv) < 3:
        sys.exit("usage: server.py CERTFILE KEYFILE [PORT]")
    port = int(sys.argv[3]) if len(sys.argv) > 3 else 443
    server = Server(("127.0.0.1", port), Handler)
    ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    ctx.load_cert_chain(sys.argv[1], sys.argv[2])
    server.socket = ctx.wrap_socket(server.socket, server_side=True,
                                    do_handshake_on_connect=False)  # handshake in the thread
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
