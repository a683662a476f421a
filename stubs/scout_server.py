#!/usr/bin/env python3
"""Stand-in for a FogBugz server's scout submission page, for trying bugtest and BugzScoutReport.

Usage: python3 stubs/scout_server.py PORT

Listens on 127.0.0.1:PORT and takes scout submissions by GET or POST on any path. A submission
without ScoutUserName, ScoutProject, ScoutArea or Description is refused with <Error>. Cases are
kept in memory: a description that matches an open case adds an occurrence (with its Extra)
unless ForceNewBug is 1; otherwise a new case is opened. Each case recorded is printed. The
answer is <Success> with ScoutDefaultMessage, or a message naming the case when there is none.
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse
from xml.sax.saxutils import escape

REQUIRED = ("ScoutUserName", "ScoutProject", "ScoutArea", "Description")
cases = []  # each: {"number", "fields", "extras"}


def submit(fields):
    missing = [name for name in REQUIRED if not fields.get(name)]
    if missing:
        return "<Error>Missing %s</Error>" % ", ".join(missing)
    case = None
    if fields.get("ForceNewBug") != "1":
        case = next((c for c in cases if c["fields"]["Description"] == fields["Description"]), None)
    if case is None:
        case = {"number": len(cases) + 1, "fields": fields, "extras": []}
        cases.append(case)
    case["extras"].append(fields.get("Extra", ""))
    print("Case %d (%d occurrence%s): %s" % (case["number"], len(case["extras"]),
          "" if len(case["extras"]) == 1 else "s", fields), flush=True)
    message = fields.get("ScoutDefaultMessage") or "Recorded as case %d." % case["number"]
    return "<Success>%s</Success>" % escape(message)


class Handler(BaseHTTPRequestHandler):
    def answer(self, query):
        fields = {name: values[0] for name, values in parse_qs(query, keep_blank_values=True).items()}
        body = ('<?xml version="1.0" ?>' + submit(fields)).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        self.answer(urlparse(self.path).query)

    def do_POST(self):
        length = int(self.headers.get("Content-Length", 0))
        self.answer(self.rfile.read(length).decode("utf-8"))


if __name__ == "__main__":
    server = HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    print("Scout stand-in listening on 127.0.0.1:%s" % sys.argv[1], flush=True)
    server.serve_forever()
