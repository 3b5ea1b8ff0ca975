# Stand-in for the gift-code server the game asks (GIFTCODE_URL): answers GET /<code> with the file
# stubs/giftcode/<code>, and a code it doesn't hold with 404 and an empty body.
import http.server
import os
import sys

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "giftcode")


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        path = os.path.join(ROOT, os.path.basename(self.path))
        body = open(path, "rb").read() if os.path.isfile(path) else b""
        self.send_response(200 if body else 404)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


port = int(sys.argv[1]) if len(sys.argv) > 1 else 8000
http.server.HTTPServer(("127.0.0.1", port), Handler).serve_forever()
