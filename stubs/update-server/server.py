#!/usr/bin/env python3
"""Stand-in for the vendor's update server, bound to 127.0.0.1.

GET /update?app=<id>&version=<v> answers, in the XML that WebUpdateCheck reads, the app's
newest release (Latest) and its newest release with the same first number as v (Update), from
releases.json beside this file. GET /history?app=<id>&version=<v> answers a plain page listing
the app's releases. Usage: server.py [port] [releases file] (8765 and releases.json by default).
"""
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse

RELEASES_FILE = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "releases.json")
RELEASES = json.load(open(RELEASES_FILE))


def version_key(version):
    return [int(part) for part in version.split(".")]


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        query = parse_qs(url.query)
        app = query.get("app", [""])[0].upper()
        version = query.get("version", [""])[0]
        releases = sorted(RELEASES.get(app, []), key=version_key)
        if not releases or not version:
            return self.answer(404, "text/plain", "unknown application\n")
        if url.path == "/update":
            same_major = [r for r in releases if r.split(".")[0] == version.split(".")[0]]
            update = same_major[-1] if same_major else version
            body = ('<?xml version="1.0" encoding="utf-8"?>\n<UpdateInfo><Latest><Version>%s</Version></Latest>'
                    '<Update><Version>%s</Version></Update></UpdateInfo>\n' % (releases[-1], update))
            return self.answer(200, "text/xml", body)
        if url.path == "/history":
            body = "Version history of %s (you have %s)\n\n%s\n" % (app, version, "\n".join(reversed(releases)))
            return self.answer(200, "text/plain", body)
        return self.answer(404, "text/plain", "not found\n")

    def answer(self, status, content_type, body):
        data = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type + "; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
    HTTPServer(("127.0.0.1", port), Handler).serve_forever()
