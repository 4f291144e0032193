#!/usr/bin/python3
"""Stand-in for the outside web services of Ponto Digital GPS, on this machine only:
the public CEP look-up (ViaCEP shape), the public CNPJ look-up (flat JSON, ReceitaWS shape), the
reverse geocoding look-up (plain-text address), the map page /plataformaX/geolocalor.htm?{lat}={lon}
and the app's web folder of photos and reports (App.Globais.CaminhoWeb: fotos/, relatorios/), which is
the FTP root given on the command line.
Answers come from the data file dados.json beside this script; what it does not hold gets the
services' not-found shape.

    python3 stubs/Web/servidor.py --porta 8765 --pasta /srv/ftp [--dados stubs/Web/dados.json]

Settings for the app: PONTO_CEP_URL=http://127.0.0.1:PORTA/cep, PONTO_CNPJ_URL=http://127.0.0.1:PORTA/cnpj,
PONTO_GEO_URL=http://127.0.0.1:PORTA, PONTO_WEB_URL=http://127.0.0.1:PORTA/
"""
import argparse
import html
import json
import math
import os
import re
import sys
from functools import partial
from http.server import SimpleHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit

# farthest a place of the data file may be from the asked position (km)
DISTANCIA_MAXIMA_KM = 50.0


def distancia_km(lat1, lon1, lat2, lon2):
    r = 6371.0
    p1, p2 = math.radians(lat1), math.radians(lat2)
    dp, dl = p2 - p1, math.radians(lon2 - lon1)
    a = math.sin(dp / 2) ** 2 + math.cos(p1) * math.cos(p2) * math.sin(dl / 2) ** 2
    return 2 * r * math.asin(math.sqrt(a))


def numero(texto):
    """Coordinate as the app sends it ("-23.55" or "-23,55")."""
    try:
        return float((texto or "").strip().replace(",", "."))
    except ValueError:
        return None


class Servico(SimpleHTTPRequestHandler):
    dados = {}

    def responder(self, status, corpo, tipo):
        dados = corpo.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", tipo + "; charset=utf-8")
        self.send_header("Content-Length", str(len(dados)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(dados)

    def json(self, status, objeto):
        self.responder(status, json.dumps(objeto, ensure_ascii=False), "application/json")

    def cep(self, cep):
        digitos = re.sub(r"\D", "", cep)
        achado = self.dados.get("cep", {}).get(digitos) if len(digitos) == 8 else None
        if achado is None:
            # ViaCEP answers a well-formed unknown CEP with {"erro": true}, a malformed one with 400
            if len(digitos) != 8:
                self.responder(400, "CEP inválido", "text/plain")
            else:
                self.json(200, {"erro": True})
            return
        resposta = {"cep": digitos[:5] + "-" + digitos[5:]}
        resposta.update(achado)
        self.json(200, resposta)

    def cnpj(self, cnpj):
        digitos = re.sub(r"\D", "", cnpj)
        achado = self.dados.get("cnpj", {}).get(digitos)
        if achado is None:
            self.json(200, {"status": "ERROR", "message": "CNPJ inválido" if len(digitos) != 14 else "CNPJ não encontrado"})
            return
        resposta = {"status": "OK", "cnpj": "%s.%s.%s/%s-%s" % (digitos[:2], digitos[2:5], digitos[5:8], digitos[8:12], digitos[12:])}
        resposta.update(achado)
        self.json(200, resposta)

    def lugar_mais_proximo(self, lat, lon):
        melhor, menor = None, None
        for lugar in self.dados.get("lugares", []):
            d = distancia_km(lat, lon, lugar["lat"], lugar["lon"])
            if menor is None or d < menor:
                melhor, menor = lugar, d
        if melhor is None or menor > DISTANCIA_MAXIMA_KM:
            return None
        return melhor

    def reverso(self, consulta):
        q = parse_qs(consulta)
        lat, lon = numero((q.get("lat") or [""])[0]), numero((q.get("lon") or [""])[0])
        lugar = self.lugar_mais_proximo(lat, lon) if lat is not None and lon is not None else None
        if lugar is None:
            self.responder(404, "", "text/plain")
        else:
            self.responder(200, lugar["endereco"], "text/plain")

    def mapa(self, consulta):
        # the app builds geolocalor.htm?{lat}={lon}
        lat_texto, _, lon_texto = unquote(consulta).partition("=")
        lat, lon = numero(lat_texto), numero(lon_texto)
        if lat is None or lon is None:
            self.responder(400, "<html><body><p>Posição inválida</p></body></html>", "text/html")
            return
        lugar = self.lugar_mais_proximo(lat, lon)
        endereco = lugar["endereco"] if lugar else "Endereço não localizado"
        pagina = ("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Local da marcação</title></head>"
                  "<body><h3>Local da marcação</h3><p>Latitude: %s<br>Longitude: %s</p><p>%s</p></body></html>"
                  % (lat, lon, html.escape(endereco)))
        self.responder(200, pagina, "text/html")

    def rotear(self):
        partes = urlsplit(self.path)
        caminho = partes.path
        m = re.fullmatch(r"/cep/([^/]+)/json/?", caminho)
        if m:
            self.cep(unquote(m.group(1)))
            return True
        m = re.fullmatch(r"/cnpj/([^/]+)/?", caminho)
        if m:
            self.cnpj(unquote(m.group(1)))
            return True
        if caminho == "/reverse":
            self.reverso(partes.query)
            return True
        if caminho == "/plataformaX/geolocalor.htm":
            self.mapa(partes.query)
            return True
        return False

    def do_GET(self):
        if not self.rotear():
            super().do_GET()

    def do_HEAD(self):
        if not self.rotear():
            super().do_HEAD()

    def log_message(self, formato, *args):
        sys.stderr.write("[web] %s %s\n" % (self.address_string(), formato % args))


def main():
    aqui = os.path.dirname(os.path.abspath(__file__))
    p = argparse.ArgumentParser(description="Ponto Digital GPS web stand-in")
    p.add_argument("--porta", type=int, default=8765)
    p.add_argument("--endereco", default="127.0.0.1")
    p.add_argument("--pasta", required=True, help="web folder (the FTP root: fotos/, relatorios/)")
    p.add_argument("--dados", default=os.path.join(aqui, "dados.json"))
    a = p.parse_args()
    with open(a.dados, encoding="utf-8") as f:
        Servico.dados = json.load(f)
    os.makedirs(a.pasta, exist_ok=True)
    servidor = ThreadingHTTPServer((a.endereco, a.porta), partial(Servico, directory=a.pasta))
    print("web stand-in em http://%s:%d/ (pasta %s)" % (a.endereco, servidor.server_port, a.pasta), flush=True)
    try:
        servidor.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
