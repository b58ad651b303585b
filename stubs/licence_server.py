#!/usr/bin/env python3
"""Stand-in for the licence web service (MathService), for trying DorlaVio on this machine.

It answers the SOAP call "activate" that forms/Activation makes and always refuses it: the answer
is "0", never the "1" that activates. Any other call gets a SOAP fault. No key is accepted here.
DorlaVio's app.config points the setting DralaRix_tv_dorlavio_MathService at
http://127.0.0.1:8731/soap_service/mathService.php.

Usage: python3 stubs/licence_server.py [port]   (default 8731, bound to 127.0.0.1)
"""
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, HTTPServer

SOAP_ENV = "http://schemas.xmlsoap.org/soap/envelope/"
SERVICE_NS = "urn:mathService"

RESPONSE = """<?xml version="1.0" encoding="utf-8"?>
<soap:Envelope xmlns:soap="{env}" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema" soap:encodingStyle="http://schemas.xmlsoap.org/soap/encoding/">
<soap:Body><ns:{op}Response xmlns:ns="{ns}"><return xsi:type="xsd:string">{result}</return></ns:{op}Response></soap:Body>
</soap:Envelope>"""

FAULT = """<?xml version="1.0" encoding="utf-8"?>
<soap:Envelope xmlns:soap="{env}"><soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>{text}</faultstring></soap:Fault></soap:Body></soap:Envelope>"""


def operation(body):
    """The local name of the first element in the SOAP Body, or None."""
    envelope = ET.fromstring(body)
    soap_body = envelope.find("{%s}Body" % SOAP_ENV)
    if soap_body is None or len(soap_body) == 0:
        return None
    return soap_body[0].tag.rsplit("}", 1)[-1]


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            op = operation(body)
        except ET.ParseError:
            op = None
        if op == "activate":
            status, text = 200, RESPONSE.format(env=SOAP_ENV, ns=SERVICE_NS, op=op, result="0")
        else:
            status, text = 500, FAULT.format(env=SOAP_ENV, text="Unknown operation: %s" % op)
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8731
    HTTPServer(("127.0.0.1", port), Handler).serve_forever()
