-- Shared by the db/42_pedido_*.sql files (menu page Pedido, order side): the columns the order
-- screens read that the entity-derived tables lack.

-- Next number of a register numbered by a text code: the largest numeric code plus one.
CREATE FUNCTION crm.proximo_numero(p_numeros text[]) RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT (coalesce(max(n::numeric), 0) + 1)::text FROM unnest(p_numeros) n WHERE n ~ '^[0-9]{1,18}$'
$$;

-- Proposal lines (ns.documentositens): the columns PropostaItemNovoAPI sends and
-- locacoes.vw_documentositens shows.
ALTER TABLE ns.documentositens
    ADD COLUMN IF NOT EXISTS linha_datatype int4,
    ADD COLUMN IF NOT EXISTS linha_ordem int4 NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS linha_owner uuid,
    ADD COLUMN IF NOT EXISTS object_unidade_codigo text,
    ADD COLUMN IF NOT EXISTS object_unidade_descricao text,
    ADD COLUMN IF NOT EXISTS object_valor_unitario numeric NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS object_valor_desconto numeric NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS tipocapitulo int4 NOT NULL DEFAULT 6,
    ADD COLUMN IF NOT EXISTS finalidade int4 NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS aprovado int4,
    ADD COLUMN IF NOT EXISTS tipo_owner int4 NOT NULL DEFAULT 6,
    ADD COLUMN IF NOT EXISTS catalogodeoferta uuid,
    ADD COLUMN IF NOT EXISTS contratocomplemento uuid,
    ADD COLUMN IF NOT EXISTS itemcontratocomplemento uuid,
    ADD COLUMN IF NOT EXISTS complementado bool NOT NULL DEFAULT false,
    ADD COLUMN IF NOT EXISTS object_anotacao text,
    ADD COLUMN IF NOT EXISTS observacao_expedicao text,
    ADD COLUMN IF NOT EXISTS imagem_complemento_id uuid;

-- Proposal billing lines: the columns PropostaItemFaturamento*API sends beyond the entity's.
ALTER TABLE crm.negociospropostasitenscontratos
    ADD COLUMN IF NOT EXISTS item_cancelado numeric NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS data_cancelamento timestamp,
    ADD COLUMN IF NOT EXISTS id_item_de_contrato uuid,
    ADD COLUMN IF NOT EXISTS id_capitulo uuid,
    ADD COLUMN IF NOT EXISTS indice int4 NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS capitulo_codigo text,
    ADD COLUMN IF NOT EXISTS capitulo_descricao text,
    ADD COLUMN IF NOT EXISTS naturezapadrao bool NOT NULL DEFAULT false,
    ADD COLUMN IF NOT EXISTS id_itemcontrato uuid,
    ADD COLUMN IF NOT EXISTS tipodesconto int4 NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS percentualdesconto numeric NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS finalidadedecapitulo int4 NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS id_origem uuid,
    ADD COLUMN IF NOT EXISTS tipo_origem int4 NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS item_valor_total_contrato numeric NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS item_valounitario_contrato numeric NOT NULL DEFAULT 0;

-- Images attached to an order or to a proposal line, and the proposal's own file.
ALTER TABLE locacoes.imagens_complementos ADD COLUMN IF NOT EXISTS negocio_id uuid;
