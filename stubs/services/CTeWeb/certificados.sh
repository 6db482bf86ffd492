#!/usr/bin/env bash
# Stand-in for the CT-e web API and its sign-in: makes, in folder $1, a test authority (ca.crt) and
# the stand-in's certificate for the two service hosts (servidor.pfx, password "teste"). curl trusts
# the authority through CURL_CA_BUNDLE=$1/ca.crt.
set -euo pipefail
mkdir -p "$1"
cd "$1"
openssl req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 30 -subj "/CN=Autoridade de teste CT-e" 2>/dev/null
openssl req -newkey rsa:2048 -nodes -keyout servidor.key -out servidor.csr -subj "/CN=cte web" 2>/dev/null
openssl x509 -req -in servidor.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out servidor.crt -days 30 \
  -extfile <(echo "subjectAltName=DNS:auth.dalnovio.example,DNS:api.dalnovio.example") 2>/dev/null
openssl pkcs12 -export -in servidor.crt -inkey servidor.key -out servidor.pfx -passout pass:teste \
  -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1
