#!/usr/bin/env python3
"""Stands in for the maker's website, which can't be had here (see README.md): a small HTTP
server on 127.0.0.1 that serves this folder's files by URL path. telbeRex reaches it as its web
proxy (http_proxy=http://127.0.0.1:PORT), so its request for http://<site>/v1/latestVersion.inf
is answered with this folder's v1/latestVersion.inf.

Usage: python3 stubs/website/server.py [PORT]   (8080 when no port is given)
"""
import functools
import http.server
import os
import sys
import urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        # A proxy request names the whole URL; only its path picks the file.
        return super().translate_path(urllib.parse.urlsplit(path).path)


port = int(sys.argv[1]) if len(sys.argv) > 1 else 8080
handler = functools.partial(Handler, directory=os.path.dirname(os.path.abspath(__file__)))
http.server.ThreadingHTTPServer(('127.0.0.1', port), handler).serve_forever()
