#!/usr/bin/env python3
"""Stand-in for the maker's web server that the timecard program posts to:
the zip-code lookup (.../get_juusho.php) and the licence check (.../check_product_id8.php).

The program reaches its fixed addresses through WebProxy.GetDefaultProxy(), which honours
http_proxy, so this server listens on 127.0.0.1 like an HTTP proxy: it takes requests with an
absolute URL (plain paths too) and answers them itself; nothing is forwarded anywhere.

  get_juusho.php          posted zip (7 digits) looked up in zip.txt beside this file:
                          the address in Shift_JIS, or "NG" when it is not there.
  check_product_id8.php   always refuses: "*ERR*" (the program reads: product ID invalid).
  anything else           404.

Usage: server.py [PORT [LOG]]   (or env STUB_SERVER_PORT, default 8931;
                                 STUB_SERVER_LOG, default /tmp/timecard_server.log)
Then run the program with http_proxy=http://127.0.0.1:PORT.
Each request is appended to LOG as one JSON line:
  {"time", "method", "url", "path", "fields" (posted and query fields, decoded), "status", "reply"}
"""

import json
import os
import sys
import threading
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
LICENCE_REFUSAL = "*ERR*"


def load_zip_table(path):
    table = {}
    with open(path, encoding="utf-8") as f:
        for line in f:
            line = line.strip()
            if not line or line.startswith("#"):
                continue
            code, address = line.split("\t", 1)
            table[code.replace("-", "")] = address.strip()
    return table


ZIP_TABLE = load_zip_table(os.path.join(HERE, "zip.txt"))
LOG_LOCK = threading.Lock()
LOG_PATH = None


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # answers "Expect: 100-continue" before the posted body

    def do_GET(self):
        self.answer()

    def do_POST(self):
        self.answer()

    def answer(self):
        url = urlsplit(self.path)
        length = int(self.headers.get("Content-Length") or 0)
        body = self.rfile.read(length).decode("utf-8", "replace") if length else ""
        fields = dict(parse_qsl(url.query, keep_blank_values=True))
        fields.update(parse_qsl(body, keep_blank_values=True))

        status = 200
        if url.path.endswith("/get_juusho.php"):
            reply = ZIP_TABLE.get(fields.get("zip", "").replace("-", ""), "NG")
        elif url.path.endswith("/check_product_id8.php"):
            reply = LICENCE_REFUSAL
        else:
            status, reply = 404, "Not Found"

        data = reply.encode("cp932")
        self.send_response(status)
        self.send_header("Content-Type", "text/html; charset=Shift_JIS")
        self.send_header("Content-Length", str(len(data)))
        self.send_header("Connection", "close")
        self.end_headers()
        self.wfile.write(data)
        self.close_connection = True

        entry = {
            "time": time.strftime("%Y-%m-%d %H:%M:%S"),
            "method": self.command,
            "url": self.path,
            "path": url.path,
            "fields": fields,
            "status": status,
            "reply": reply,
        }
        with LOG_LOCK, open(LOG_PATH, "a", encoding="utf-8") as f:
            f.write(json.dumps(entry, ensure_ascii=False) + "\n")

    def log_message(self, format, *args):
        pass  # the JSON log above is the record


def main(argv):
    global LOG_PATH
    port = int(argv[1] if len(argv) > 1 else os.environ.get("STUB_SERVER_PORT", "8931"))
    LOG_PATH = argv[2] if len(argv) > 2 else os.environ.get("STUB_SERVER_LOG", "/tmp/timecard_server.log")
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("stub server on 127.0.0.1:%d, log %s" % (port, LOG_PATH), flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    finally:
        server.server_close()


if __name__ == "__main__":
    main(sys.argv)
