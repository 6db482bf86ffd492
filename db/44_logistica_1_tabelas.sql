-- Logística (expedição, triagem, ordens de serviço, viagens, veículos, etiquetas, CT-e): the columns
-- the entities and the API functions of these screens read and write on tables that
-- db/20_*.sql created from the given SQL only, and the shared helpers of the db/44_logistica_* files.

-- Expedition order (RA) header, as OrdemExpedicaoEntity maps it through estoque.vw_ra.
CREATE SEQUENCE estoque.ra_numero;
ALTER TABLE estoque.ra
    ADD COLUMN estabelecimento uuid, ADD COLUMN responsavel uuid,
    ADD COLUMN numero int8 NOT NULL DEFAULT nextval('estoque.ra_numero'), ADD COLUMN data timestamp NOT NULL DEFAULT now(),
    ADD COLUMN origem int4 NOT NULL DEFAULT 1, ADD COLUMN cliente uuid, ADD COLUMN observacao text, ADD COLUMN localdeuso uuid,
    ADD COLUMN uso_consumo bool, ADD COLUMN id_operacao uuid, ADD COLUMN lastupdate timestamp NOT NULL DEFAULT now(),
    ALTER COLUMN sinal SET DEFAULT 0, ALTER COLUMN status SET DEFAULT 0;
CREATE SEQUENCE estoque.volumes_numero;

-- Service order, as OrdemServicoEntity maps it through servicos.vw_ordensservicos_locacao_v2.
CREATE SEQUENCE servicos.ordensservicos_numero;
ALTER TABLE servicos.ordensservicos
    ADD COLUMN data_criacao timestamp NOT NULL DEFAULT current_date, ADD COLUMN tipoordemservico_id uuid,
    ADD COLUMN origem int4 NOT NULL DEFAULT 0, ADD COLUMN estabelecimentosolicitante uuid, ADD COLUMN cliente_id uuid,
    ADD COLUMN observacao text, ADD COLUMN operacaoordemservico_id uuid, ADD COLUMN periodo int4 NOT NULL DEFAULT 0,
    ADD COLUMN ordemservicovinculada uuid, ADD COLUMN frete numeric NOT NULL DEFAULT 0,
    ADD COLUMN inicio_fim_cobranca timestamp, ADD COLUMN endereco_confirmado bool NOT NULL DEFAULT false,
    ADD COLUMN troca_manutencao bool NOT NULL DEFAULT false, ADD COLUMN gera_avaria bool NOT NULL DEFAULT false,
    ADD COLUMN id_tabela_preco_de_entrega uuid, ADD COLUMN created_by text, ADD COLUMN created_at timestamp,
    ADD COLUMN updated_by text, ADD COLUMN updated_at timestamp, ADD COLUMN pessoafisica uuid;
ALTER TABLE servicos.ordensservicosobjetosservicos ADD COLUMN id_item_faturamento uuid;

-- Trip, as ViagemEntity maps it through servicos.vw_viagens.
CREATE SEQUENCE servicos.viagens_codigo;
ALTER TABLE servicos.viagens
    ADD COLUMN codigo text, ADD COLUMN grupoempresarial uuid, ADD COLUMN veiculo_id uuid,
    ADD COLUMN data timestamp NOT NULL DEFAULT current_date, ADD COLUMN km_inicial numeric NOT NULL DEFAULT 0,
    ADD COLUMN km_final numeric NOT NULL DEFAULT 0, ADD COLUMN data_inicial timestamp, ADD COLUMN cliente_data_inicial timestamp,
    ADD COLUMN data_final timestamp, ADD COLUMN situacao int4 NOT NULL DEFAULT 0, ADD COLUMN veiculocliente_modelo text,
    ADD COLUMN veiculocliente_placa text, ADD COLUMN observacao text;
ALTER TABLE servicos.viagensobjetosservicosbase ADD COLUMN ordemservicoobjetoservico uuid;

-- ARRAY[uuid_nil()] is what the trip browser filters by when no establishment could be chosen.
CREATE EXTENSION IF NOT EXISTS "uuid-ossp";

-- Enum descriptions the views show (the screens compare them with GetEnumDescription).
CREATE FUNCTION servicos.descricao_situacao_os(p int4) RETURNS text LANGUAGE sql IMMUTABLE AS $$
    SELECT (ARRAY['Preliminar', 'Agendada', 'Encerrada', 'Faturada sem Cobrança', 'Faturada', 'Cancelada'])[p + 1] $$;
CREATE FUNCTION estoque.descricao_situacao_ra_item(p int4) RETURNS text LANGUAGE sql IMMUTABLE AS $$
    SELECT (ARRAY['Aberta', 'Separando', 'Separado', 'Embalando', 'Identificado', 'Faturando', 'Faturado', 'Contagem',
                  'Embarcado', 'Cancelado'])[p + 1] $$;
