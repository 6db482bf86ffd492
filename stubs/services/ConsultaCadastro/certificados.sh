#!/usr/bin/env bash
# Stand-in for the CEP and CNPJ look-up services: makes, in folder $1, a test authority (ca.crt)
# and the stand-in's certificate for the service hosts (servidor.pfx, password "teste"), and has
# Mono trust the authority for the current user ($HOME).
set -euo pipefail
mkdir -p "$1"
cd "$1"
openssl req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 30 -subj "/CN=Autoridade de teste consultas" 2>/dev/null
openssl req -newkey rsa:2048 -nodes -keyout servidor.key -out servidor.csr -subj "/CN=consultas cep cnpj" 2>/dev/null
openssl x509 -req -in servidor.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out servidor.crt -days 30 \
  -extfile <(echo "subjectAltName=DNS:viacep.com.br,DNS:api.dalnovio.example,DNS:receitaws.com.br") 2>/dev/null
# Mono reads only the older PFX encryption.
openssl pkcs12 -export -legacy -in servidor.crt -inkey servidor.key -out servidor.pfx -passout pass:teste
cert-sync --user ca.crt >/dev/null
