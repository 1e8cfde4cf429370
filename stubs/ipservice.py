#!/usr/bin/env python3
"""Stand-in for the remote IP service (www.ipservice.example), which can't be had.

It answers as an HTTP proxy on 127.0.0.1 at the port given on the command line, so the
program keeps its own URLs and reaches it through http_proxy=http://127.0.0.1:PORT.
  ?action=ip            -> {"ipNumber": the caller's address}
  ?action=cp&port=N     -> {"checkResult": "OPEN"|"CLOSED", "checkResultString": ...},
                           by a TCP connection to the caller's address at port N
  ?action=lu&u=URL      -> {"url": the address that URL's redirects end at}
A missing or bad parameter, an unknown action or a failed lookup gets an HTTP error status.
"""
import json
import socket
import sys
import urllib.request
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        query = parse_qs(urlsplit(self.path).query)
        action = query.get("action", [""])[0]
        caller = self.client_address[0]
        if action == "ip":
            self.answer({"ipNumber": caller})
        elif action == "cp":
            port = query.get("port", [""])[0]
            if not port.isdigit() or not 0 < int(port) < 65536:
                return self.send_error(400, "Bad parameter port")
            try:
                socket.create_connection((caller, int(port)), timeout=3).close()
                result = "OPEN"
            except OSError:
                result = "CLOSED"
            self.answer({"checkResult": result,
                         "checkResultString": "Port %s at %s is %s" % (port, caller, result.lower())})
        elif action == "lu":
            url = query.get("u", [""])[0]
            if not url:
                return self.send_error(400, "Missing parameter u")
            opener = urllib.request.build_opener(urllib.request.ProxyHandler({}))
            try:
                with opener.open(url, timeout=10) as response:
                    self.answer({"url": response.geturl()})
            except (OSError, ValueError) as error:
                self.send_error(502, "Lookup failed: %s" % error)
        else:
            self.send_error(400, "Unknown action")

    def answer(self, result):
        body = json.dumps(result).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
