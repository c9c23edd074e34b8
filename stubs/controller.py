#!/usr/bin/env python3
"""Stand-in for the controller server.

The real controller is a server that commands other machines; it is not part of this project and
is not rebuilt. This small program (Python 3 standard library only) lets ioctool's networked
commands and the editor's NetworkMirController run against this machine. It keeps the indicators
posted to it in memory and answers only from that store. It listens on 127.0.0.1 only.

Start (plain HTTP for ioctool; prints "controller stand-in: http://127.0.0.1:PORT/" once ready):

    python3 stubs/controller.py -user:demo -pass:secret [-http-port:8080] [-version:1.6.0.0]

-http-port:0 picks a free port. For the editor, stubs/start-controller.sh also makes a throw-away
certificate for localhost and adds -https-port:443 -cert:FILE -key:FILE (HTTPS on port 443).

Every request needs HTTP Basic authentication with the one -user/-pass (401 challenge first).
Served URLs (both listeners, one store):
  GET  /version.xml                              <controller><version>1.6.0.0</version></controller>
  GET  /workspaces/1/indicators/all/[?filter=field,op,"value"]
                                                 Atom feed of stored indicators, with the
                                                 <virt xmlns="urn:quarizo-intelligent-response">
                                                 extension; fields name, uid, updated; ops
                                                 =, eq, like, startswith, endswith
  GET  /workspaces/1/search/?q=ioc:ID OR ioc:ID  Atom feed of the stored indicators with those ids
  GET  /workspaces/1/indicators/all/N/           the indicator: HTTP gives
                                                 <resource name updated><uid/><ioc/></resource>,
                                                 HTTPS gives the bare <ioc> document
  POST /workspaces/1/indicators/all/             stores an <ioc> or <resource> holding one;
                                                 201, Location: the new indicator's URI, body as GET
  POST /workspaces/1/indicators/all/N/           replaces indicator N; 200, body as GET
  POST /workspaces/1/indicators/all/N/attributes/  stores the label <resource name="..."/>; 201
  DELETE /workspaces/1/indicators/all/N/         removes indicator N; 200
  DELETE /workspaces/1/indicators/all/ID/        removes the indicator whose id is ID (the editor's
                                                 address for it); 200
"""

import base64
import re
import ssl
import sys
import threading
import urllib.parse
from datetime import datetime, timezone
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.dom import minidom
from xml.sax.saxutils import escape

IOC_NS = "http://schemas.quarizo.com/2010/ioc"
VIRT_NS = "urn:quarizo-intelligent-response"
ROOT = "/workspaces/1/indicators/all/"
ENTRY = re.compile(r"^/workspaces/1/indicators/all/(\d+)/(attributes/)?$")
FIELDS = ("name", "uid", "updated")

store = {}
lock = threading.Lock()
options = {"version": "1.6.0.0", "http-port": "8080"}


def now():
    return datetime.now(timezone.utc).strftime("%Y-%m-%dT%H:%M:%SZ")


def attribute(value):
    return '"%s"' % escape(value, {'"': "&quot;"})


def read_ioc(root):
    """Returns the <ioc> element of a posted <ioc> or <resource> document, or None."""
    if root.localName == "ioc" and root.namespaceURI == IOC_NS:
        return root
    for node in root.getElementsByTagNameNS(IOC_NS, "ioc"):
        declaration = "xmlns:" + node.prefix if node.prefix else "xmlns"
        if not node.hasAttribute(declaration):
            node.setAttribute(declaration, IOC_NS)
        return node
    return None


def make_entry(ioc):
    names = ioc.getElementsByTagNameNS(IOC_NS, "short_description")
    name = "".join(t.data for t in names[0].childNodes if t.nodeType == t.TEXT_NODE) if names else ""
    return {"uid": ioc.getAttribute("id"), "name": name, "updated": now(), "ioc": ioc.toxml(), "labels": []}


def matches(entry, spec):
    """One filter term field,op,"value"; like is a case-insensitive substring test."""
    parts = spec.split(",", 2)
    if len(parts) < 3 or parts[0] not in FIELDS:
        return False
    have, op, want = entry[parts[0]].lower(), parts[1], parts[2].strip('"').lower()
    if op in ("=", "eq"):
        return have == want
    if op == "like":
        return want.strip("%") in have
    if op == "startswith":
        return have.startswith(want)
    if op == "endswith":
        return have.endswith(want)
    return False


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    bare = False

    def log_message(self, fmt, *args):
        pass

    def send(self, status, body, headers=None):
        data = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        for key, value in (headers or {}).items():
            self.send_header(key, value)
        self.end_headers()
        self.wfile.write(data)

    def authorized(self):
        expected = base64.b64encode(("%s:%s" % (options["user"], options["pass"])).encode()).decode()
        if self.headers.get("Authorization", "") == "Basic " + expected:
            return True
        self.send(401, "<error>authentication required</error>", {"WWW-Authenticate": 'Basic realm="controller"'})
        return False

    def indicator(self, number):
        entry = store[number]
        if self.bare:
            return '<?xml version="1.0" encoding="utf-8"?>' + entry["ioc"]
        return '<?xml version="1.0" encoding="utf-8"?><resource name=%s updated="%s" href="%s%d/"><uid>%s</uid>%s</resource>' % (
            attribute(entry["name"]), entry["updated"], ROOT, number, escape(entry["uid"]), entry["ioc"])

    def feed(self, title, numbers):
        items = "".join('<entry><id>urn:uid:%s</id><title>%s</title><updated>%s</updated><link rel="self" href="%s%d/"/></entry>' % (
            escape(store[n]["uid"]), escape(store[n]["name"]), store[n]["updated"], ROOT, n) for n in numbers)
        fields = "".join('<field name="%s"/>' % f for f in FIELDS)
        return ('<?xml version="1.0" encoding="utf-8"?><feed xmlns="http://www.w3.org/2005/Atom"><title>%s</title>'
                '<id>urn:controller:%s</id><updated>%s</updated><virt xmlns="%s"><canFilter>true</canFilter>'
                '<types><type>application/xml</type></types><fields>%s</fields><recordTotal>%d</recordTotal></virt>%s</feed>') % (
            title, escape(title), now(), VIRT_NS, fields, len(numbers), items)

    def do_GET(self):
        if not self.authorized():
            return
        url = urllib.parse.urlsplit(self.path)
        query = urllib.parse.parse_qs(url.query)
        match = ENTRY.match(url.path)
        with lock:
            if url.path == "/version.xml":
                self.send(200, "<controller><version>%s</version></controller>" % escape(options["version"]))
            elif url.path == ROOT:
                numbers = [n for n in store if all(matches(store[n], f) for f in query.get("filter", []))]
                self.send(200, self.feed("indicators", numbers))
            elif url.path == "/workspaces/1/search/":
                terms = " ".join(query.get("q", [])).split(" OR ")
                ids = [t.strip()[4:].lower() for t in terms if t.strip().lower().startswith("ioc:")]
                self.send(200, self.feed("search", [n for n in store if store[n]["uid"].lower() in ids]))
            elif match and not match.group(2) and int(match.group(1)) in store:
                self.send(200, self.indicator(int(match.group(1))))
            else:
                self.send(404, "<error>not found</error>")

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if not self.authorized():
            return
        path = urllib.parse.urlsplit(self.path).path
        match = ENTRY.match(path)
        with lock:
            number = int(match.group(1)) if match else max(store, default=0) + 1
            try:
                document = minidom.parseString(body).documentElement
            except Exception:
                document = None
            if (match and number not in store) or (not match and path != ROOT):
                self.send(404, "<error>not found</error>")
            elif document is None or (not (match and match.group(2)) and read_ioc(document) is None):
                self.send(400, "<error>no ioc in the request</error>")
            elif match and match.group(2):
                label = document.getAttribute("name")
                store[number]["labels"].append(label)
                self.send(201, '<?xml version="1.0" encoding="utf-8"?><resource name=%s/>' % attribute(label))
            elif match:
                store[number] = dict(make_entry(read_ioc(document)), labels=store[number]["labels"])
                self.send(200, self.indicator(number))
            else:
                store[number] = make_entry(read_ioc(document))
                self.send(201, self.indicator(number), {"Location": "%s%d/" % (ROOT, number)})

    def do_DELETE(self):
        if not self.authorized():
            return
        path = urllib.parse.urlsplit(self.path).path
        match = ENTRY.match(path)
        with lock:
            number = int(match.group(1)) if match and not match.group(2) else None
            for n in store:
                if path.lower() == ("%s%s/" % (ROOT, store[n]["uid"])).lower():
                    number = n
            if number is not None and store.pop(number, None):
                self.send(200, "<deleted/>")
            else:
                self.send(404, "<error>not found</error>")


class BareHandler(Handler):
    bare = True


def main(args):
    for arg in args:
        key, _, value = arg.lstrip("-").partition(":")
        options[key] = value
    if "user" not in options or "pass" not in options:
        sys.exit("usage: controller.py -user:NAME -pass:PASSWORD [-http-port:8080] [-version:1.6.0.0]"
                 " [-https-port:443 -cert:CERT.pem -key:KEY.pem]")
    servers = [ThreadingHTTPServer(("127.0.0.1", int(options["http-port"])), Handler)]
    if "https-port" in options:
        https = ThreadingHTTPServer(("127.0.0.1", int(options["https-port"])), BareHandler)
        context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        context.load_cert_chain(options["cert"], options["key"])
        https.socket = context.wrap_socket(https.socket, server_side=True)
        servers.append(https)
    for server in servers:
        threading.Thread(target=server.serve_forever, daemon=True).start()
    print("controller stand-in: http://127.0.0.1:%d/" % servers[0].server_port
          + ("" if len(servers) == 1 else " https://localhost:%d/" % servers[1].server_port), flush=True)
    threading.Event().wait()


if __name__ == "__main__":
    main(sys.argv[1:])
