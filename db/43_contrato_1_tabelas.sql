-- Pedido, contract side (contracts, shipments and returns, invoices, suspensions, early returns,
-- damage management): the columns and tables these screens read and write that the schema files
-- lack, and the small helpers of the contract functions.

-- The user of the connection's session (the login's role is <database>_<login>).
CREATE FUNCTION locacoes.usuario_sessao() RETURNS uuid
LANGUAGE sql STABLE AS $$
    SELECT usuario FROM ns.usuarios WHERE lower(login) = substr(session_user, length(current_database()) + 2) LIMIT 1
$$;

-- Contracts: the number (sequence), the requesting establishment, the minimum return date, the
-- custom contract file, the external code.
CREATE SEQUENCE financas.contratos_numero;
ALTER TABLE financas.contratos
    ADD COLUMN numero int8 NOT NULL DEFAULT nextval('financas.contratos_numero'),
    ADD COLUMN estabelecimentosolicitante uuid,
    ADD COLUMN prazo_minimo_devolucao timestamp,
    ADD COLUMN processa_primeira_locacao bool NOT NULL DEFAULT false,
    ADD COLUMN arquivo_contrato_id uuid,
    ADD COLUMN numero_externo text;

-- Contract items: the last day already billed (set by the processing).
ALTER TABLE financas.itenscontratos ADD COLUMN ultimadataprocessamento timestamp;

-- A reactivation points at the suspension it ends.
ALTER TABLE financas.ocorrenciascontratos ADD COLUMN ocorrenciacontratoorigem uuid;

-- Attachments of contracts are written through EF by an entity without lastupdate.
ALTER TABLE ns.anexosmodulos ALTER COLUMN lastupdate SET DEFAULT now();

-- History of a contract (item removals, address updates).
CREATE TABLE locacoes.historicos (
    historico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    data timestamp NOT NULL DEFAULT now(),
    descricao text,
    motivo text,
    id_usuario uuid,
    tipo int4 NOT NULL,
    id_contrato uuid NOT NULL,
    id_item uuid
);

-- Changes of a contract's customer.
CREATE TABLE locacoes.historicos_trocas_clientes (
    historico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    contrato uuid NOT NULL,
    data_hora timestamp NOT NULL DEFAULT now(),
    usuario uuid,
    cliente_anterior uuid NOT NULL,
    cliente_atual uuid NOT NULL,
    observacao text
);

-- The treatment (fee charged or released) of an early return: one per pickup service order.
CREATE TABLE locacoes.devolucoes_antecipadas (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_ordemservico_retirada uuid NOT NULL UNIQUE,
    tratamento int4,
    valor float8,
    data_pagamento timestamp,
    comentario text,
    created_by text,
    created_at timestamp,
    updated_by text,
    updated_at timestamp
);

-- Damage management: one record per damaged asset of a pickup service order.
CREATE SEQUENCE locacoes.gestao_avarias_numero;
CREATE TABLE locacoes.gestao_avarias (
    gestao_avaria uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    numero text NOT NULL DEFAULT lpad(nextval('locacoes.gestao_avarias_numero')::text, 6, '0'),
    contrato uuid NOT NULL,
    objetoservicobase uuid NOT NULL,
    ordemservico_retirada uuid NOT NULL,
    tratamento int4 NOT NULL,
    observacao text,
    processado bool NOT NULL DEFAULT false,
    id_rps uuid,
    id_fatura uuid,
    created_by text,
    created_at timestamp NOT NULL DEFAULT now(),
    updated_by text,
    updated_at timestamp
);
