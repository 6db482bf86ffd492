#!/usr/bin/env bash
# Stand-in for the eSocial and EFD-Reinf web services: makes, in folder $1, a test authority
# (ca.crt), the stand-in's server certificate for the service hosts (servidor.pfx) and a client
# certificate for the program (cliente.pfx), both PFX with password "teste", and has Mono trust
# the authority for the current user ($HOME).
set -euo pipefail
mkdir -p "$1"
cd "$1"
hosts="webservices.producaorestrita.esocial.gov.br webservices.envio.esocial.gov.br webservices.consulta.esocial.gov.br"
hosts="$hosts webservices.download.esocial.gov.br preprodefdreinf.receita.fazenda.gov.br reinf.receita.fazenda.gov.br"
san=$(printf 'DNS:%s,' $hosts)
openssl req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 30 -subj "/CN=Autoridade de teste" 2>/dev/null
openssl req -newkey rsa:2048 -nodes -keyout servidor.key -out servidor.csr -subj "/CN=servicos esocial reinf" 2>/dev/null
openssl x509 -req -in servidor.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out servidor.crt -days 30 \
  -extfile <(echo "subjectAltName=${san%,}") 2>/dev/null
openssl req -newkey rsa:2048 -nodes -keyout cliente.key -out cliente.csr -subj "/CN=EMPRESA TESTE:12345678000190" 2>/dev/null
openssl x509 -req -in cliente.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out cliente.crt -days 30 2>/dev/null
# Mono reads only the older PFX encryption.
for nome in servidor cliente; do
  openssl pkcs12 -export -legacy -in $nome.crt -inkey $nome.key -out $nome.pfx -passout pass:teste
done
cert-sync --user ca.crt >/dev/null
