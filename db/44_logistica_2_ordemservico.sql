-- Ordem de Serviço: the service order of a rental order (delivery, pick-up, maintenance, swap,
-- transfer), its items (equipment, technical services, maintenance attributes), its closing and
-- rescheduling, the documents it generates (NF-e, freight invoice, RPS) and the Serviço Técnico
-- register. Situation (SituacaoOrdemServico): 0 Preliminar, 1 Agendada, 2 Encerrada, 5 Cancelada.
-- Category types: 0 Entrega, 1 Retirada, 2 Manutenção, 3 Entrega - Troca, 4 Retirada - Troca,
-- 5 Transf. Entrega, 6 Transf. Retirada. Item delivery/pick-up: 0 não informado, 1 sim, 2 não.

-- Documents of an order: NF-e (modelo 55, sinal 0 out / 1 back), freight invoice (FAT), RPS.
ALTER TABLE ns.df_docfis ADD COLUMN IF NOT EXISTS chave text;

CREATE FUNCTION servicos.descricao_situacao_docfis(p int2) RETURNS text LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE p WHEN 0 THEN 'Pendente' WHEN 1 THEN 'Emitido' WHEN 2 THEN 'Rejeitado' WHEN 15 THEN 'Cancelado' END $$;

-- Reference rows the orders are created with: one category per type and the type PADRAO.
INSERT INTO servicos.ordensservicos_categorias (descricao, tipo)
SELECT d, t FROM (VALUES (0, 'Entrega'), (1, 'Retirada'), (2, 'Manutenção'), (3, 'Entrega - Troca'), (4, 'Retirada - Troca'),
                         (5, 'Transf. End. Entrega'), (6, 'Transf. End. Retirada')) v(t, d)
WHERE NOT EXISTS (SELECT 1 FROM servicos.ordensservicos_categorias c WHERE c.tipo = v.t);
INSERT INTO servicos.tiposordensservicos (descricao) SELECT 'PADRAO'
WHERE NOT EXISTS (SELECT 1 FROM servicos.tiposordensservicos WHERE descricao = 'PADRAO');

-- OrdemServicoEntity: the order with its situation, category, trips, contract (its own or its
-- rental order's), the order's business type (id_operacao), freight billing and CT-e.
CREATE VIEW servicos.vw_ordensservicos_locacao_v2 AS
SELECT os.ordemservico, os.numero, os.data_criacao, os.situacao, servicos.descricao_situacao_os(os.situacao) AS situacao_descricao,
       (SELECT string_agg(v.codigo, ', ' ORDER BY v.codigo) FROM servicos.viagensordensservicos vos
        JOIN servicos.viagens v ON v.viagem = vos.viagem_id WHERE vos.ordemservico_id = os.ordemservico AND NOT vos.reagendado) AS codigos_viagens,
       cat.descricao AS os_categoria_descricao, os.ordemservicovinculada, os.estabelecimento_id, os.estabelecimentosolicitante,
       os.cliente_id, n.id_operacao, os.origem, c.codigo AS contrato_codigo, os.observacao, os.tipoordemservico_id,
       os.operacaoordemservico_id, os.negocio_id, os.os_categoria, os.periodo, os.pessoafisica,
       coalesce(os.contrato_id, n.id_contrato) AS contrato, os.frete, os.endereco_confirmado, coalesce(os.os_virtual, false) AS os_virtual,
       coalesce(os.inicio_fim_cobranca, os.data_criacao) AS inicio_fim_cobranca, os.id_tabela_preco_de_entrega, os.troca_manutencao,
       os.gera_avaria,
       CASE WHEN EXISTS (SELECT 1 FROM ns.df_docfis f WHERE f.id_documento_vinculado = os.ordemservico AND f.modelo IN ('FAT', 'RPS'))
            THEN 'Faturado' ELSE 'Não faturado' END AS status_faturamento,
       cte.numero AS numero_cte, servicos.descricao_situacao_docfis(cte.situacao) AS situacao_cte,
       os.created_by, os.created_at, os.updated_by, os.updated_at
FROM servicos.ordensservicos os
LEFT JOIN servicos.ordensservicos_categorias cat ON cat.os_categoria = os.os_categoria
LEFT JOIN crm.negocios n ON n.documento = os.negocio_id
LEFT JOIN financas.contratos c ON c.contrato = coalesce(os.contrato_id, n.id_contrato)
LEFT JOIN LATERAL (SELECT f.numero, f.situacao FROM ns.df_docfis f WHERE f.id_documento_vinculado = os.ordemservico AND f.modelo = '57'
                   ORDER BY f.emissao DESC LIMIT 1) cte ON true;

-- ResumoOSEntity (tab Resumo): the expedition orders and fiscal documents of an order; a missing
-- one shows "Pendente" with the action "Gerar".
CREATE VIEW servicos.vw_resumo_os AS
SELECT ra.ra AS id, 'ORDEM DE EXPEDIÇÃO' AS documentogerado, ra.numero::text AS numero,
       (ARRAY['Aberta', 'Separando', 'Separado', 'Embalando', 'Embalado', 'Faturando', 'Faturado', 'Contagem', 'Conferido',
              'Reprovado', 'Pendente', 'Faturado (Com Devoluções)', 'Cancelada'])[ra.status + 1] AS situacao,
       ra.documento AS ordemservico, ra.ra AS registro, 2 AS tipo, '' AS acoes
FROM estoque.ra ra
UNION ALL
SELECT md5(os.ordemservico::text || 'ra')::uuid, 'ORDEM DE EXPEDIÇÃO', 'Pendente', '', os.ordemservico, NULL, 2, 'Gerar'
FROM servicos.ordensservicos os
WHERE NOT coalesce(os.os_virtual, false) AND NOT EXISTS (SELECT 1 FROM estoque.ra WHERE ra.documento = os.ordemservico)
UNION ALL
SELECT f.id, 'DOCUMENTO FISCAL', coalesce(f.numero, 'Pendente'), servicos.descricao_situacao_docfis(f.situacao),
       f.id_documento_vinculado, f.id, 1, CASE WHEN f.situacao = 1 THEN 'Visualizar DANFE' ELSE 'Emitir' END
FROM ns.df_docfis f WHERE f.modelo = '55' AND f.id_documento_vinculado IS NOT NULL
UNION ALL
SELECT md5(os.ordemservico::text || 'nfe')::uuid, 'DOCUMENTO FISCAL', 'Pendente', '', os.ordemservico, NULL, 1, 'Gerar'
FROM servicos.ordensservicos os
WHERE NOT EXISTS (SELECT 1 FROM ns.df_docfis f WHERE f.id_documento_vinculado = os.ordemservico AND f.modelo = '55');

-- Whether an equipment is on an active contract: the contracts of the rental orders whose open
-- or closed (not cancelled) delivery orders carried it and that no pick-up has brought back.
CREATE FUNCTION servicos.contratos_com_equipamento_ativo(p_objetoservicobase uuid) RETURNS uuid[] LANGUAGE sql STABLE AS $$
    SELECT coalesce(array_agg(DISTINCT coalesce(os.contrato_id, n.id_contrato)) FILTER (WHERE coalesce(os.contrato_id, n.id_contrato) IS NOT NULL), '{}')
    FROM servicos.ordensservicosobjetosservicos osos
    JOIN servicos.ordensservicos os ON os.ordemservico = osos.ordemservico_id AND os.situacao <> 5
    JOIN servicos.ordensservicos_categorias cat ON cat.os_categoria = os.os_categoria AND cat.tipo IN (0, 3, 5)
    LEFT JOIN crm.negocios n ON n.documento = os.negocio_id
    WHERE osos.objetoservicobase_id = p_objetoservicobase AND osos.situacao_entregaretirada = 1
      AND NOT EXISTS (SELECT 1 FROM servicos.ordensservicosobjetosservicos r
                      JOIN servicos.ordensservicos ro ON ro.ordemservico = r.ordemservico_id AND ro.situacao = 2
                      JOIN servicos.ordensservicos_categorias rc ON rc.os_categoria = ro.os_categoria AND rc.tipo IN (1, 4, 6)
                      WHERE coalesce(r.objetoservicobasearetirar_id, r.objetoservicobase_id) = p_objetoservicobase
                        AND r.situacao_entregaretirada = 1 AND ro.data_criacao >= os.data_criacao)
$$;

-- OrdemServicoNovoAPI / AlterarAPI / ExcluirAPI. A new order gets the next number; its address
-- (when filled in) is saved as the order's. Mensagem: the order id.
CREATE TYPE servicos.tp_api_ordemserviconovo AS (ordemservico uuid, data timestamp, situacao int4, id_tipo uuid, origem int4,
    id_estabelecimento uuid, id_cliente uuid, observacao text, id_negocio uuid, id_operacao uuid, endereco ns.tp_api_endereco_v2,
    os_retirada bool, contrato_id uuid, os_categoria uuid, periodo int4, ordemservicovinculada uuid, frete numeric,
    inicio_fim_cobranca timestamp, endereco_confirmado bool, os_virtual bool, troca_manutencao bool, gera_avaria bool,
    estabelecimentosolicitante uuid);
CREATE TYPE servicos.tp_api_ordemservicoalterar AS (ordemservico uuid, data timestamp, situacao int4, id_tipo uuid,
    id_estabelecimento uuid, id_cliente uuid, observacao text, id_negocio uuid, id_operacao uuid, endereco ns.tp_api_endereco_v2,
    os_retirada bool, os_categoria uuid, periodo int4, frete numeric, inicio_fim_cobranca timestamp, endereco_confirmado bool,
    os_virtual bool, troca_manutencao bool, gera_avaria bool, estabelecimentosolicitante uuid);
CREATE TYPE servicos.tp_api_ordemservico AS (ordemservico uuid);

CREATE FUNCTION servicos.ordemservico_salva_endereco(p_ordemservico uuid, p_endereco ns.tp_api_endereco_v2) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    IF ns.endereco_informado(p_endereco) THEN
        p_endereco.idordemservico := p_ordemservico;
        p_endereco.idpessoa := NULL;
        p_endereco.idpessoafisica := NULL;
        p_endereco.idproposta := NULL;
        PERFORM ns.api_endereco_v2(p_endereco);
    END IF;
END $$;

CREATE FUNCTION servicos.api_ordemserviconovo(p servicos.tp_api_ordemserviconovo) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.ordemservico, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    IF nullif(p.id_cliente, '00000000-0000-0000-0000-000000000000') IS NULL THEN
        RETURN ns.api_resultado_erro('O cliente da ordem de serviço não foi informado');
    END IF;
    IF nullif(p.id_estabelecimento, '00000000-0000-0000-0000-000000000000') IS NULL THEN
        RETURN ns.api_resultado_erro('O estabelecimento da ordem de serviço não foi informado');
    END IF;
    IF nullif(p.os_categoria, '00000000-0000-0000-0000-000000000000') IS NULL THEN
        RETURN ns.api_resultado_erro('A categoria da ordem de serviço não foi informada');
    END IF;
    INSERT INTO servicos.ordensservicos (ordemservico, numero, situacao, negocio_id, contrato_id, estabelecimento_id, os_categoria,
        os_virtual, data_criacao, tipoordemservico_id, origem, estabelecimentosolicitante, cliente_id, observacao,
        operacaoordemservico_id, periodo, ordemservicovinculada, frete, inicio_fim_cobranca, endereco_confirmado, troca_manutencao,
        gera_avaria, pessoafisica, id_tabela_preco_de_entrega, created_by, created_at)
    SELECT v_id, nextval('servicos.ordensservicos_numero')::text, coalesce(p.situacao, 0), p.id_negocio,
           coalesce(p.contrato_id, n.id_contrato), p.id_estabelecimento, p.os_categoria, coalesce(p.os_virtual, false),
           coalesce(p.data, current_date), p.id_tipo, coalesce(p.origem, 0),
           nullif(p.estabelecimentosolicitante, '00000000-0000-0000-0000-000000000000'), p.id_cliente, p.observacao, p.id_operacao,
           coalesce(p.periodo, 0), p.ordemservicovinculada, coalesce(p.frete, 0), ns.data_informada(p.inicio_fim_cobranca),
           coalesce(p.endereco_confirmado, false), coalesce(p.troca_manutencao, false), coalesce(p.gera_avaria, false),
           n.pessoafisica, n.id_tabela_preco_de_entrega, current_user, now()
    FROM (SELECT 1) x LEFT JOIN crm.negocios n ON n.documento = p.id_negocio;
    PERFORM servicos.ordemservico_salva_endereco(v_id, p.endereco);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_ordemservicoalterar(p servicos.tp_api_ordemservicoalterar) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_situacao int4;
BEGIN
    SELECT situacao INTO v_situacao FROM servicos.ordensservicos WHERE ordemservico = p.ordemservico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Ordem de serviço não encontrada'); END IF;
    IF v_situacao NOT IN (0, 1) THEN
        RETURN ns.api_resultado_erro('A ordem de serviço ' || servicos.descricao_situacao_os(v_situacao) || ' não pode ser alterada');
    END IF;
    IF nullif(p.id_cliente, '00000000-0000-0000-0000-000000000000') IS NULL THEN
        RETURN ns.api_resultado_erro('O cliente da ordem de serviço não foi informado');
    END IF;
    UPDATE servicos.ordensservicos SET data_criacao = coalesce(p.data, data_criacao), tipoordemservico_id = p.id_tipo,
           estabelecimento_id = p.id_estabelecimento, cliente_id = p.id_cliente, observacao = p.observacao, negocio_id = p.id_negocio,
           operacaoordemservico_id = p.id_operacao, os_categoria = coalesce(p.os_categoria, os_categoria), periodo = coalesce(p.periodo, 0),
           frete = coalesce(p.frete, 0), inicio_fim_cobranca = ns.data_informada(p.inicio_fim_cobranca),
           endereco_confirmado = endereco_confirmado OR coalesce(p.endereco_confirmado, false),
           os_virtual = coalesce(p.os_virtual, false), troca_manutencao = coalesce(p.troca_manutencao, false),
           gera_avaria = coalesce(p.gera_avaria, false),
           estabelecimentosolicitante = coalesce(nullif(p.estabelecimentosolicitante, '00000000-0000-0000-0000-000000000000'), estabelecimentosolicitante),
           updated_by = current_user, updated_at = now()
    WHERE ordemservico = p.ordemservico;
    PERFORM servicos.ordemservico_salva_endereco(p.ordemservico, p.endereco);
    RETURN ns.api_resultado_ok(p.ordemservico::text);
END $$;

CREATE FUNCTION servicos.api_ordemservicoexcluir(p servicos.tp_api_ordemservico) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_situacao int4;
BEGIN
    SELECT situacao INTO v_situacao FROM servicos.ordensservicos WHERE ordemservico = p.ordemservico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Ordem de serviço não encontrada'); END IF;
    IF v_situacao <> 0 THEN RETURN ns.api_resultado_erro('Só é possível excluir uma ordem de serviço Preliminar'); END IF;
    IF EXISTS (SELECT 1 FROM estoque.ra WHERE documento = p.ordemservico) THEN
        RETURN ns.api_resultado_erro('A ordem de serviço já gerou ordem de expedição');
    END IF;
    DELETE FROM servicos.viagensobjetosservicosbase WHERE ordemservico_id = p.ordemservico;
    DELETE FROM servicos.viagensordensservicos WHERE ordemservico_id = p.ordemservico;
    DELETE FROM servicos.ativo_atributo_manut a USING servicos.ordensservicosobjetosservicos o
    WHERE o.ordemservico_id = p.ordemservico AND a.ordemservicoobjetoservico = o.ordemservicoobjetoservico;
    DELETE FROM servicos.ordensservicositens WHERE ordemservico = p.ordemservico;
    DELETE FROM servicos.ordensservicosobjetosservicos WHERE ordemservico_id = p.ordemservico;
    DELETE FROM ns.enderecos WHERE id_ordemservico = p.ordemservico;
    DELETE FROM servicos.ordensservicos WHERE ordemservico = p.ordemservico;
    RETURN ns.api_resultado_ok(p.ordemservico::text);
END $$;

-- OrdemServicoCloseAPI (Concluir): every item must be confirmed (delivered/picked up or not); the
-- order is closed, delivered equipment becomes Locado (5) and picked-up equipment goes to
-- Triagem (11). DesfazerBaixaAPI reopens a closed order and puts the equipment back.
CREATE TYPE servicos.tp_devolucaoantecipada AS (id uuid, tratamento int4, valor float8, comentario text, created_by text,
    created_at timestamp, id_ordemservico_retirada uuid);
CREATE TYPE servicos.tp_api_ordemservicofechar AS (ordemservico uuid, devolucaoantecipada servicos.tp_devolucaoantecipada, usuario uuid);
CREATE TYPE servicos.tp_api_desfazerbaixaordemservico AS (id_ordemservico uuid);

CREATE FUNCTION servicos.ordemservico_tipo(p_ordemservico uuid) RETURNS int4 LANGUAGE sql STABLE AS $$
    SELECT cat.tipo FROM servicos.ordensservicos os JOIN servicos.ordensservicos_categorias cat ON cat.os_categoria = os.os_categoria
    WHERE os.ordemservico = p_ordemservico $$;

CREATE FUNCTION servicos.api_ordemservicofechar(p servicos.tp_api_ordemservicofechar) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_situacao int4;
        v_tipo int4 := servicos.ordemservico_tipo(p.ordemservico);
BEGIN
    SELECT situacao INTO v_situacao FROM servicos.ordensservicos WHERE ordemservico = p.ordemservico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Ordem de serviço não encontrada'); END IF;
    IF v_situacao NOT IN (0, 1) THEN
        RETURN ns.api_resultado_erro('A ordem de serviço ' || servicos.descricao_situacao_os(v_situacao) || ' não pode ser concluída');
    END IF;
    IF NOT EXISTS (SELECT 1 FROM servicos.ordensservicosobjetosservicos WHERE ordemservico_id = p.ordemservico) THEN
        RETURN ns.api_resultado_erro('A ordem de serviço não tem itens');
    END IF;
    IF EXISTS (SELECT 1 FROM servicos.ordensservicosobjetosservicos WHERE ordemservico_id = p.ordemservico AND situacao_entregaretirada = 0) THEN
        RETURN ns.api_resultado_erro('Existem itens da ordem de serviço sem confirmação de entrega ou retirada');
    END IF;
    UPDATE servicos.objetosservicosbase b SET situacao = CASE WHEN v_tipo IN (1, 4, 6) THEN 11 ELSE 5 END
    FROM servicos.ordensservicosobjetosservicos o
    WHERE o.ordemservico_id = p.ordemservico AND o.situacao_entregaretirada = 1 AND v_tipo <> 2
      AND b.objetoservicobase = CASE WHEN v_tipo IN (1, 4, 6) THEN coalesce(o.objetoservicobasearetirar_id, o.objetoservicobase_id)
                                     ELSE o.objetoservicobase_id END;
    UPDATE servicos.ordensservicos SET situacao = 2, updated_by = current_user, updated_at = now() WHERE ordemservico = p.ordemservico;
    RETURN ns.api_resultado_ok(p.ordemservico::text);
END $$;

CREATE FUNCTION servicos.api_desfazerbaixaordemservico(p servicos.tp_api_desfazerbaixaordemservico) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_tipo int4 := servicos.ordemservico_tipo(p.id_ordemservico);
BEGIN
    IF NOT EXISTS (SELECT 1 FROM servicos.ordensservicos WHERE ordemservico = p.id_ordemservico AND situacao = 2) THEN
        RETURN ns.api_resultado_erro('Só é possível desfazer a baixa de uma ordem de serviço Encerrada');
    END IF;
    IF EXISTS (SELECT 1 FROM ns.df_docfis f WHERE f.id_documento_vinculado = p.id_ordemservico AND f.modelo IN ('FAT', 'RPS')) THEN
        RETURN ns.api_resultado_erro('A ordem de serviço já foi faturada');
    END IF;
    UPDATE servicos.objetosservicosbase b SET situacao = CASE WHEN v_tipo IN (1, 4, 6) THEN 5 ELSE 13 END
    FROM servicos.ordensservicosobjetosservicos o
    WHERE o.ordemservico_id = p.id_ordemservico AND o.situacao_entregaretirada = 1 AND v_tipo <> 2
      AND b.objetoservicobase = CASE WHEN v_tipo IN (1, 4, 6) THEN coalesce(o.objetoservicobasearetirar_id, o.objetoservicobase_id)
                                     ELSE o.objetoservicobase_id END;
    UPDATE servicos.ordensservicos SET situacao = 0, updated_by = current_user, updated_at = now() WHERE ordemservico = p.id_ordemservico;
    RETURN ns.api_resultado_ok(p.id_ordemservico::text);
END $$;

-- OrdemServicoReagendarAPI: the order leaves the trips it was on (they keep it as rescheduled)
-- and waits for a new trip.
CREATE FUNCTION servicos.api_ordemservicoreagendar(p servicos.tp_api_ordemservico) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM servicos.ordensservicos WHERE ordemservico = p.ordemservico AND situacao IN (0, 1)) THEN
        RETURN ns.api_resultado_erro('Só é possível reagendar uma ordem de serviço Preliminar ou Agendada');
    END IF;
    IF NOT EXISTS (SELECT 1 FROM servicos.viagensordensservicos WHERE ordemservico_id = p.ordemservico AND NOT reagendado) THEN
        RETURN ns.api_resultado_erro('A ordem de serviço não está em nenhuma viagem');
    END IF;
    UPDATE servicos.viagensordensservicos SET reagendado = true, lastupdate = now() WHERE ordemservico_id = p.ordemservico;
    UPDATE servicos.viagensobjetosservicosbase SET reagendado = true, lastupdate = now() WHERE ordemservico_id = p.ordemservico;
    UPDATE servicos.ordensservicos SET situacao = 0, updated_by = current_user, updated_at = now() WHERE ordemservico = p.ordemservico;
    RETURN ns.api_resultado_ok(p.ordemservico::text);
END $$;

-- Equipment items of the order (OrdemServicoObjetoServicoNovoAPI / AlterarAPI / ExcluirAPI).
CREATE TYPE servicos.tp_api_ordemservicoobjetoservico AS (ordemservicoobjetoservico uuid, ordemservico_id uuid, produto_id uuid,
    objetoservicobase_id uuid, situacao_entregaretirada int4, observacao text, objetoservicobasearetirar_id uuid,
    ordemservicoobjetoservico_origem uuid, id_item_faturamento uuid, valor_frete numeric, cobrar_reenvio bool);
CREATE TYPE servicos.tp_api_ordemservicoobjetoservicoalterar AS (ordemservicoobjetoservico uuid, ordemservico_id uuid,
    produto_id uuid, objetoservicobase_id uuid, situacao_entregaretirada int4, observacao text, objetoservicobasearetirar_id uuid,
    ordemservicoobjetoservico_origem uuid, valor_frete numeric, cobrar_reenvio bool);
CREATE TYPE servicos.tp_api_ordemservicoobjetoservicoexcluir AS (ordemservicoobjetoservico uuid);

CREATE FUNCTION servicos.ordemservico_aberta(p_ordemservico uuid) RETURNS text LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN NOT EXISTS (SELECT 1 FROM servicos.ordensservicos WHERE ordemservico = p_ordemservico)
                THEN 'Ordem de serviço não encontrada'
                WHEN NOT EXISTS (SELECT 1 FROM servicos.ordensservicos WHERE ordemservico = p_ordemservico AND situacao IN (0, 1))
                THEN 'Os itens de uma ordem de serviço concluída não podem ser alterados' END $$;

CREATE FUNCTION servicos.api_ordemservicoobjetoserviconovo(p servicos.tp_api_ordemservicoobjetoservico) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(p.ordemservicoobjetoservico, gen_random_uuid());
        v_erro text := servicos.ordemservico_aberta(p.ordemservico_id);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF p.produto_id IS NULL THEN RETURN ns.api_resultado_erro('O produto do item não foi informado'); END IF;
    INSERT INTO servicos.ordensservicosobjetosservicos (ordemservicoobjetoservico, ordemservico_id, produto_id, objetoservicobase_id,
        objetoservicobasearetirar_id, lastupdate, ordemservicoobjetoservico_origem, situacao_entregaretirada, valor_frete, complementado,
        observacao, cobrar_reenvio, id_item_faturamento, propostaitemcontrato_id)
    VALUES (v_id, p.ordemservico_id, p.produto_id, p.objetoservicobase_id, p.objetoservicobasearetirar_id, now(),
            p.ordemservicoobjetoservico_origem, coalesce(p.situacao_entregaretirada, 0), coalesce(p.valor_frete, 0), false, p.observacao,
            coalesce(p.cobrar_reenvio, false), p.id_item_faturamento, p.id_item_faturamento);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_ordemservicoobjetoservicoalterar(p servicos.tp_api_ordemservicoobjetoservicoalterar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.ordemservico_aberta(p.ordemservico_id);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF p.objetoservicobase_id IS NOT NULL AND EXISTS (
        SELECT 1 FROM servicos.ordensservicosobjetosservicos WHERE ordemservico_id = p.ordemservico_id
        AND objetoservicobase_id = p.objetoservicobase_id AND ordemservicoobjetoservico <> p.ordemservicoobjetoservico) THEN
        RETURN ns.api_resultado_erro('O equipamento já está em outro item desta ordem de serviço');
    END IF;
    UPDATE servicos.ordensservicosobjetosservicos SET produto_id = coalesce(p.produto_id, produto_id), objetoservicobase_id = p.objetoservicobase_id,
           objetoservicobasearetirar_id = p.objetoservicobasearetirar_id, situacao_entregaretirada = coalesce(p.situacao_entregaretirada, 0),
           observacao = p.observacao, ordemservicoobjetoservico_origem = p.ordemservicoobjetoservico_origem,
           valor_frete = coalesce(p.valor_frete, 0), cobrar_reenvio = coalesce(p.cobrar_reenvio, false), lastupdate = now()
    WHERE ordemservicoobjetoservico = p.ordemservicoobjetoservico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Item da ordem de serviço não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.ordemservicoobjetoservico::text);
END $$;

CREATE FUNCTION servicos.api_ordemservicoobjetoservicoexcluir(p servicos.tp_api_ordemservicoobjetoservicoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_os uuid;
BEGIN
    SELECT ordemservico_id INTO v_os FROM servicos.ordensservicosobjetosservicos WHERE ordemservicoobjetoservico = p.ordemservicoobjetoservico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Item da ordem de serviço não encontrado'); END IF;
    IF servicos.ordemservico_aberta(v_os) IS NOT NULL THEN RETURN ns.api_resultado_erro(servicos.ordemservico_aberta(v_os)); END IF;
    IF EXISTS (SELECT 1 FROM estoque.ra_itens WHERE ordemservicoobjetoservico = p.ordemservicoobjetoservico AND status <> 9) THEN
        RETURN ns.api_resultado_erro('O item já está em uma ordem de expedição');
    END IF;
    DELETE FROM servicos.ativo_atributo_manut WHERE ordemservicoobjetoservico = p.ordemservicoobjetoservico;
    DELETE FROM servicos.ordensservicositens WHERE ordemservicoobjetoservico = p.ordemservicoobjetoservico;
    DELETE FROM servicos.ordensservicosobjetosservicos WHERE ordemservicoobjetoservico = p.ordemservicoobjetoservico;
    RETURN ns.api_resultado_ok(p.ordemservicoobjetoservico::text);
END $$;

-- Documents. OrdemServicoGeraDanfeAPI (Gerar NFe): one NF-e waiting to be issued with a line per
-- selected item (ids separated by commas), out for deliveries (sinal 0), back otherwise or when
-- inverted (return of what was delivered).
CREATE TYPE servicos.tp_gera_danfe_os_entrega AS (usuario uuid, ordemservico uuid, itens text, invertido bool);

CREATE FUNCTION servicos.gera_danfe_os_entrega(p servicos.tp_gera_danfe_os_entrega) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_os servicos.ordensservicos;
        v_id uuid := gen_random_uuid();
        v_itens uuid[] := string_to_array(nullif(p.itens, ''), ',')::uuid[];
BEGIN
    SELECT * INTO v_os FROM servicos.ordensservicos WHERE ordemservico = p.ordemservico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Ordem de serviço não encontrada'); END IF;
    IF v_itens IS NULL THEN RETURN ns.api_resultado_erro('Nenhum item selecionado!'); END IF;
    INSERT INTO ns.df_docfis (id, dataentradasaida, dataprevisao_entradasaida, emissao, situacao, numero, id_documento_vinculado, contrato,
                              sinal, modelo, valor, cancelado, id_pessoa, id_estabelecimento, df_endereco_entrega)
    VALUES (v_id, current_date, current_date, now(), 0, NULL, p.ordemservico,
            coalesce(v_os.contrato_id, (SELECT id_contrato FROM crm.negocios WHERE documento = v_os.negocio_id)),
            CASE WHEN NOT coalesce(p.invertido, false) AND servicos.ordemservico_tipo(p.ordemservico) IN (0, 3, 5) THEN 0 ELSE 1 END,
            '55', 0, false, v_os.cliente_id, v_os.estabelecimento_id,
            (SELECT endereco FROM ns.enderecos WHERE id_ordemservico = p.ordemservico LIMIT 1));
    INSERT INTO ns.df_linhas (id_docfis, idorigemlinha)
    SELECT v_id, o.ordemservicoobjetoservico FROM servicos.ordensservicosobjetosservicos o
    WHERE o.ordemservico_id = p.ordemservico AND o.ordemservicoobjetoservico = ANY (v_itens);
    INSERT INTO servicos.ordensservicos_docfis (ordemservico_id, docfis_id) VALUES (p.ordemservico, v_id);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

-- Freight billing of an order: OrdemServicoFaturaFreteAPI (Gerar Fatura / Pré-fatura) records
-- the invoice (FAT) and its receivable; OrdemServicoFaturarFreteComRPSAPI records an RPS for the
-- freight. An order is billed once.
CREATE TYPE public.tp_api_insere_fatura_locacoes AS (numero text, lancamento timestamp, emissao timestamp, valor numeric,
    id_estabelecimento uuid, id_pessoa uuid, descricaoservicos text, df_endereco_entrega uuid, id_negocio uuid, id_ordemservico uuid);
CREATE TYPE locacoes.tp_api_gerarrpsfreteordemservico AS (ordemservico uuid);

CREATE FUNCTION servicos.ordemservico_fatura_frete(p_ordemservico uuid, p_modelo text, p_valor numeric, p_emissao timestamp,
    p_endereco uuid) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_os servicos.ordensservicos;
        v_id uuid := gen_random_uuid();
        v_contrato uuid;
BEGIN
    SELECT * INTO v_os FROM servicos.ordensservicos WHERE ordemservico = p_ordemservico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Ordem de serviço não encontrada'); END IF;
    IF v_os.situacao = 5 THEN RETURN ns.api_resultado_erro('A ordem de serviço está cancelada'); END IF;
    IF coalesce(p_valor, 0) <= 0 THEN RETURN ns.api_resultado_erro('A ordem de serviço não tem valor de frete'); END IF;
    IF EXISTS (SELECT 1 FROM ns.df_docfis WHERE id_documento_vinculado = p_ordemservico AND modelo IN ('FAT', 'RPS')) THEN
        RETURN ns.api_resultado_erro('O frete desta ordem de serviço já foi faturado');
    END IF;
    v_contrato := coalesce(v_os.contrato_id, (SELECT id_contrato FROM crm.negocios WHERE documento = v_os.negocio_id));
    INSERT INTO ns.df_docfis (id, dataentradasaida, dataprevisao_entradasaida, emissao, situacao, numero, id_documento_vinculado, contrato,
                              modelo, valor, cancelado, id_pessoa, id_estabelecimento, df_endereco_entrega)
    VALUES (v_id, coalesce(p_emissao, now()), coalesce(p_emissao, now()), coalesce(p_emissao, now()), 0, v_os.numero, p_ordemservico,
            v_contrato, p_modelo, p_valor, false, v_os.cliente_id, v_os.estabelecimento_id,
            coalesce(nullif(p_endereco, '00000000-0000-0000-0000-000000000000'), (SELECT endereco FROM ns.enderecos WHERE id_ordemservico = p_ordemservico LIMIT 1)));
    INSERT INTO financas.titulos (numero, vencimento, valor, situacao, id_pessoa, id_docfis, contratos, sinal)
    VALUES (v_os.numero, coalesce(p_emissao, now()) + interval '30 days', p_valor, 0, v_os.cliente_id, v_id,
            (SELECT codigo FROM financas.contratos WHERE contrato = v_contrato), 0);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION public.api_insere_fatura_locacoes(p public.tp_api_insere_fatura_locacoes) RETURNS ns.api_resultado LANGUAGE sql AS $$
    SELECT servicos.ordemservico_fatura_frete(p.id_ordemservico, 'FAT', p.valor, p.emissao, p.df_endereco_entrega) $$;

CREATE FUNCTION locacoes.api_gerarrpsfreteordemservico(p locacoes.tp_api_gerarrpsfreteordemservico) RETURNS ns.api_resultado
LANGUAGE sql AS $$
    SELECT servicos.ordemservico_fatura_frete(p.ordemservico, 'RPS', (SELECT frete FROM servicos.ordensservicos WHERE ordemservico = p.ordemservico),
                                              now()::timestamp, NULL) $$;

-- OrdemServicoItemNovoAPI / AlterarAPI / ExcluirAPI: the technical services done on an item of an
-- open service order (valorunitario is the unit price; one unit each, as the entity sends it).
CREATE TYPE servicos.tp_api_ordemservicoitem AS (ordemservicoitem uuid, servicotecnico uuid, ordemservico uuid, valortotal numeric,
    valorunitario numeric, ordemservicoobjetoservico uuid);
CREATE TYPE servicos.tp_api_ordemservicoitemexcluir AS (ordemservicoitem uuid);

CREATE FUNCTION servicos.api_ordemservicoitemnovo(p servicos.tp_api_ordemservicoitem) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.ordemservicoitem, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
        v_erro text := servicos.ordemservico_aberta(p.ordemservico);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF NOT EXISTS (SELECT 1 FROM servicos.servicostecnicos WHERE servicotecnico = p.servicotecnico) THEN
        RETURN ns.api_resultado_erro('O serviço técnico não foi informado');
    END IF;
    IF NOT EXISTS (SELECT 1 FROM servicos.ordensservicosobjetosservicos WHERE ordemservicoobjetoservico = p.ordemservicoobjetoservico
                   AND ordemservico_id = p.ordemservico) THEN
        RETURN ns.api_resultado_erro('O item não é desta ordem de serviço');
    END IF;
    INSERT INTO servicos.ordensservicositens (ordemservicoitem, servicotecnico, ordemservico, valortotal, ordemservicoobjetoservico, lastupdate)
    VALUES (v_id, p.servicotecnico, p.ordemservico, coalesce(p.valortotal, p.valorunitario, 0), p.ordemservicoobjetoservico, now());
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_ordemservicoitemalterar(p servicos.tp_api_ordemservicoitem) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.ordemservico_aberta(p.ordemservico);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE servicos.ordensservicositens SET servicotecnico = p.servicotecnico, valortotal = coalesce(p.valortotal, p.valorunitario, 0),
           ordemservicoobjetoservico = p.ordemservicoobjetoservico, lastupdate = now()
    WHERE ordemservicoitem = p.ordemservicoitem;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Serviço da ordem de serviço não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.ordemservicoitem::text);
END $$;

CREATE FUNCTION servicos.api_ordemservicoitemexcluir(p servicos.tp_api_ordemservicoitemexcluir) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.ordemservico_aberta((SELECT ordemservico FROM servicos.ordensservicositens WHERE ordemservicoitem = p.ordemservicoitem));
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    DELETE FROM servicos.ordensservicositens WHERE ordemservicoitem = p.ordemservicoitem;
    RETURN ns.api_resultado_ok(p.ordemservicoitem::text);
END $$;

-- Serviço Técnico register (ServicoTecnicoNovoAPI / AlterarAPI / ExcluirAPI); codes are unique in
-- the business group.
CREATE TYPE servicos.tp_api_servicotecnico AS (servicotecnico uuid, codigo text, descricao text, valor numeric, tiposervico uuid,
    padrao_proposta bool, servicovinculado uuid, grupoempresarial uuid);
CREATE TYPE servicos.tp_api_servicotecnicoexcluir AS (servicotecnico uuid);

CREATE FUNCTION servicos.api_servicotecniconovo(p servicos.tp_api_servicotecnico) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.servicotecnico, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    IF p.codigo IS NULL THEN RETURN ns.api_resultado_erro('O código do serviço técnico não foi informado'); END IF;
    IF EXISTS (SELECT 1 FROM servicos.servicostecnicos WHERE codigo = p.codigo AND id_grupoempresarial IS NOT DISTINCT FROM p.grupoempresarial) THEN
        RETURN ns.api_resultado_erro('Já existe um serviço técnico com o código ' || p.codigo);
    END IF;
    INSERT INTO servicos.servicostecnicos (servicotecnico, codigo, descricao, valor, tiposervico, servicovinculado, padrao_proposta,
                                           id_grupoempresarial)
    VALUES (v_id, p.codigo, p.descricao, coalesce(p.valor, 0), p.tiposervico, p.servicovinculado, coalesce(p.padrao_proposta, false),
            p.grupoempresarial);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_servicotecnicoalterar(p servicos.tp_api_servicotecnico) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.servicostecnicos WHERE codigo = p.codigo AND servicotecnico <> p.servicotecnico
               AND id_grupoempresarial IS NOT DISTINCT FROM p.grupoempresarial) THEN
        RETURN ns.api_resultado_erro('Já existe um serviço técnico com o código ' || p.codigo);
    END IF;
    UPDATE servicos.servicostecnicos SET codigo = p.codigo, descricao = p.descricao, valor = coalesce(p.valor, 0), tiposervico = p.tiposervico,
           servicovinculado = p.servicovinculado, padrao_proposta = coalesce(p.padrao_proposta, false),
           id_grupoempresarial = coalesce(p.grupoempresarial, id_grupoempresarial)
    WHERE servicotecnico = p.servicotecnico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Serviço técnico não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.servicotecnico::text);
END $$;

CREATE FUNCTION servicos.api_servicotecnicoexcluir(p servicos.tp_api_servicotecnicoexcluir) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.ordensservicositens WHERE servicotecnico = p.servicotecnico) THEN
        RETURN ns.api_resultado_erro('O serviço técnico está em uso em ordens de serviço');
    END IF;
    DELETE FROM servicos.servicostecnicos WHERE servicotecnico = p.servicotecnico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Serviço técnico não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.servicotecnico::text);
END $$;
