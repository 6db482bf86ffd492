-- Expedição and Triagem: the expedition order (RA) of a service order, its items through
-- separation, identification (volume label), shipping and reception, and the panels that list them.
-- RA sinal 0 (Saída) ships equipment out (delivery); sinal 1 (Entrada) receives it back (pick-up).
-- Item status (SituacaoOrdemExpedicaoItem): 0 Aberta, 1 Separando, 2 Separado, 4 Embalado
-- ("Identificado"), 6 Faturado, 8 Embarcado, 9 Cancelado.

-- OrdemExpedicaoEntity: the RA with the number of the service order it came from.
CREATE VIEW estoque.vw_ra AS
SELECT ra.ra, ra.estabelecimento, ra.responsavel, ra.numero, ra.data, ra.origem, ra.documento, ra.status, ra.cliente,
       ra.observacao, ra.sinal, ra.localdeuso, ra.uso_consumo, ra.id_operacao, os.numero AS numerodocumento
FROM estoque.ra ra
LEFT JOIN servicos.ordensservicos os ON os.ordemservico = ra.documento;

-- PainelExpedicaoEntity: one row per RA item with what the expedition, reception, triage and
-- maintenance panels show (descriptions as the screens compare them) and filter on.
CREATE VIEW servicos.vw_painelexpedicao_triagem AS
SELECT ri.ra_item, ra.ra, ra.data, ra.numero::text AS ordemexpedicao, os.numero AS ordemservico,
       servicos.descricao_situacao_os(os.situacao) AS situacaoos, pf.nome AS paciente, p.especificacao AS produto,
       p.produto AS produto_id, ri.volume::text AS volume, v.codigo AS romaneio,
       estoque.descricao_situacao_ra_item(ri.status) AS situacao, ri.lastupdate, ra.sinal::int2 AS sinal,
       b.numero_serie AS serie, coalesce(ra.observacao, os.observacao) AS observacao,
       ri.status IN (1, 2, 3, 4, 5, 6, 8) AS emseparacao, ri.status IN (2, 3, 4, 5, 6, 8) AS separado,
       ri.volume::text AS volume_numero, b.codigo AS equipamento, NULL::text AS inconsistencia, ve.placa AS veiculo,
       CASE WHEN cat.tipo = 2 THEN 'Sim' ELSE 'Não' END AS manutencao, ra.estabelecimento,
       coalesce(os.contrato_id, n.id_contrato, '00000000-0000-0000-0000-000000000000') AS contrato, c.codigo AS contrato_codigo,
       np.propostaopcao, os.negocio_id AS negocio, osos.propostaitemcontrato_id, cli.nome AS cliente,
       os.estabelecimentosolicitante, sol.codigo AS estabelecimentosolicitante_descricao, est.codigo AS estabelecimento_codigo,
       coalesce(ri.painelmanutencao, false) AS painelmanutencao, NULL::text AS montagens, ri.objetoservicobase
FROM estoque.ra_itens ri
JOIN estoque.ra ra ON ra.ra = ri.ra
JOIN estoque.itens i ON i.id = ri.item
JOIN estoque.produtos p ON p.produto = i.produto
LEFT JOIN servicos.ordensservicos os ON os.ordemservico = ra.documento
LEFT JOIN servicos.ordensservicos_categorias cat ON cat.os_categoria = os.os_categoria
LEFT JOIN servicos.ordensservicosobjetosservicos osos ON osos.ordemservicoobjetoservico = ri.ordemservicoobjetoservico
LEFT JOIN crm.negocios n ON n.documento = os.negocio_id
LEFT JOIN crm.negociospropostas np ON np.documento = n.documento
LEFT JOIN financas.contratos c ON c.contrato = coalesce(os.contrato_id, n.id_contrato)
LEFT JOIN ns.pessoas cli ON cli.id = coalesce(ra.cliente, os.cliente_id)
LEFT JOIN ns.pessoasfisicas pf ON pf.pessoafisica = n.pessoafisica
LEFT JOIN servicos.objetosservicosbase b ON b.objetoservicobase = ri.objetoservicobase
LEFT JOIN ns.estabelecimentos est ON est.estabelecimento = ra.estabelecimento
LEFT JOIN ns.estabelecimentos sol ON sol.estabelecimento = os.estabelecimentosolicitante
LEFT JOIN LATERAL (SELECT vi.codigo, vi.veiculo_id FROM servicos.viagensordensservicos vos
                   JOIN servicos.viagens vi ON vi.viagem = vos.viagem_id
                   WHERE vos.ordemservico_id = ra.documento AND NOT vos.reagendado
                   ORDER BY vos.lastupdate DESC LIMIT 1) v ON true
LEFT JOIN estoque.veiculos ve ON ve.veiculo = v.veiculo_id;

-- FinalizarSeparacaoEntity: the items of an RA being separated, with the asset picked for each
-- and whether it sits in another stock location than the item's.
CREATE VIEW estoque.vw_ra_itens_finalizarpedido AS
SELECT ri.ra_item, ri.ra, p.especificacao AS item, b.codigo AS equipamento, ri.volume::text AS volume,
       ri.volume::text AS volume_numero, ri.objetoservicobase AS equipamento_id, ri.item AS item_id, p.produto AS produto_id,
       ri.status::int2 AS ra_item_status, b.localdeestoque AS ativo_estoqueorigem, ri.localdeestoque AS ra_item_estoquedestino,
       (b.localdeestoque IS DISTINCT FROM ri.localdeestoque AND ri.localdeestoque IS NOT NULL) AS localestoquediferente,
       p.especificacao AS produto
FROM estoque.ra_itens ri
JOIN estoque.itens i ON i.id = ri.item
JOIN estoque.produtos p ON p.produto = i.produto
LEFT JOIN servicos.objetosservicosbase b ON b.objetoservicobase = ri.objetoservicobase;

-- A line in the RA's history.
CREATE FUNCTION estoque.ra_historico(p_ra uuid, p_usuario uuid, p_historico text) RETURNS void LANGUAGE sql AS $$
    INSERT INTO estoque.ra_historicos (ra, data, origem, usuario, historico, lastupdate)
    SELECT p_ra, now(), 1, p_usuario, p_historico, now() WHERE p_usuario IS NOT NULL
$$;

-- OrdemExpedicaoAlterarAPI / ExcluirAPI: the header's editable fields; an RA whose items already
-- left separation can't be deleted.
CREATE TYPE estoque.tp_api_raalterar AS (ra uuid, estabelecimento uuid, data timestamp, cliente uuid, documento uuid,
    id_operacao uuid, observacao text, responsavel uuid, status int4, uso_consumo bool);
CREATE TYPE estoque.tp_api_ra AS (ra uuid);

CREATE FUNCTION estoque.api_raalterar(p estoque.tp_api_raalterar) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    UPDATE estoque.ra SET estabelecimento = p.estabelecimento, data = p.data, cliente = p.cliente, documento = p.documento,
           id_operacao = p.id_operacao, observacao = p.observacao, responsavel = p.responsavel, status = p.status,
           uso_consumo = p.uso_consumo, lastupdate = now()
    WHERE ra = p.ra;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Ordem de expedição não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.ra::text);
END $$;

CREATE FUNCTION estoque.api_raexcluir(p estoque.tp_api_ra) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM estoque.ra_itens WHERE ra = p.ra AND status NOT IN (0, 1, 9)) THEN
        RETURN ns.api_resultado_erro('Não é possível excluir uma ordem de expedição com itens separados');
    END IF;
    DELETE FROM estoque.ra_movimentos WHERE ra = p.ra;
    DELETE FROM estoque.ra_historicos WHERE ra = p.ra;
    DELETE FROM estoque.ra_itens WHERE ra = p.ra;
    DELETE FROM estoque.ra WHERE ra = p.ra;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Ordem de expedição não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.ra::text);
END $$;

-- OrdemExpedicaoItemAlterarAPI. With separarequipamento the asset is put on the item (null takes
-- it off); the item gets a volume number for its label and its status only moves forward (the
-- batch separation sends Separado, a single scan keeps it). Otherwise status, movement, panel flag
-- and observation are written; Separado stamps data_separado (reception of a returning item).
CREATE TYPE estoque.tp_api_raitemalterar AS (ra_item uuid, ra uuid, status int4, usuario uuid, equipamento uuid, movimento uuid,
    painelmanutencao bool, separarequipamento bool, observacao text);

CREATE FUNCTION estoque.api_raitemalterar(p estoque.tp_api_raitemalterar) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v estoque.ra_itens;
        v_produto uuid;
BEGIN
    SELECT * INTO v FROM estoque.ra_itens WHERE ra_item = p.ra_item;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Item da ordem de expedição não encontrado'); END IF;
    IF p.separarequipamento THEN
        IF p.equipamento IS NOT NULL THEN
            SELECT i.produto INTO v_produto FROM estoque.itens i WHERE i.id = v.item;
            IF NOT EXISTS (SELECT 1 FROM servicos.objetosservicosbase WHERE objetoservicobase = p.equipamento AND produto = v_produto) THEN
                RETURN ns.api_resultado_erro('O equipamento não é do produto do item');
            END IF;
            IF EXISTS (SELECT 1 FROM estoque.ra_itens WHERE objetoservicobase = p.equipamento AND ra = v.ra AND ra_item <> v.ra_item) THEN
                RETURN ns.api_resultado_erro('O equipamento já está em outro item desta ordem de expedição');
            END IF;
            IF v.volume IS NULL THEN
                v.volume := nextval('estoque.volumes_numero');
                INSERT INTO estoque.volumes (numero, totalizadordopedido) VALUES (v.volume, NULL);
            END IF;
        END IF;
        UPDATE estoque.ra_itens SET objetoservicobase = p.equipamento, volume = v.volume, status = greatest(status, p.status),
               lastupdate = now()
        WHERE ra_item = p.ra_item;
        PERFORM estoque.ra_historico(v.ra, p.usuario, CASE WHEN p.equipamento IS NULL THEN 'Equipamento retirado do item'
                                                           ELSE 'Equipamento separado no item' END);
    ELSE
        UPDATE estoque.ra_itens SET status = p.status, movimento = p.movimento, painelmanutencao = p.painelmanutencao,
               data_separado = CASE WHEN p.status = 2 AND v.status <> 2 THEN now() ELSE data_separado END, lastupdate = now()
        WHERE ra_item = p.ra_item;
        PERFORM estoque.ra_historico(v.ra, p.usuario, coalesce(nullif(p.observacao, ''), 'Item: ' || estoque.descricao_situacao_ra_item(p.status)));
    END IF;
    UPDATE estoque.ra SET status = CASE WHEN NOT EXISTS (SELECT 1 FROM estoque.ra_itens WHERE ra = v.ra AND status NOT IN (2, 9)) THEN 2
                                        WHEN EXISTS (SELECT 1 FROM estoque.ra_itens WHERE ra = v.ra AND status <> 0) THEN 1 ELSE 0 END,
           lastupdate = now()
    WHERE ra = v.ra AND status IN (0, 1, 2);
    RETURN ns.api_resultado_ok(p.ra_item::text);
END $$;

-- OrdemExpedicaoProcessarAPI (Finalizar Separação): every separated item must carry its asset;
-- those items become Identificado (Embalado), their assets Separado, and the RA Embalado.
-- DesprocessarAPI (Desfazer Confirmação) takes the identified items back to Separado.
CREATE TYPE estoque.tp_api_raprocessar AS (ra uuid, usuario uuid);

CREATE FUNCTION estoque.api_raprocessar(p estoque.tp_api_raprocessar) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM estoque.ra_itens WHERE ra = p.ra AND status = 2) THEN
        RETURN ns.api_resultado_erro('Nenhum item da ordem de expedição está separado');
    END IF;
    IF EXISTS (SELECT 1 FROM estoque.ra_itens WHERE ra = p.ra AND status = 2 AND objetoservicobase IS NULL) THEN
        RETURN ns.api_resultado_erro('Não é possível finalizar. Existem itens sem equipamento associado');
    END IF;
    UPDATE servicos.objetosservicosbase b SET situacao = 13
    FROM estoque.ra_itens ri WHERE ri.ra = p.ra AND ri.status = 2 AND b.objetoservicobase = ri.objetoservicobase;
    UPDATE estoque.ra_itens SET status = 4, lastupdate = now() WHERE ra = p.ra AND status = 2;
    UPDATE estoque.ra SET status = 4, responsavel = p.usuario, lastupdate = now() WHERE ra = p.ra;
    PERFORM estoque.ra_historico(p.ra, p.usuario, 'Separação finalizada');
    RETURN ns.api_resultado_ok(p.ra::text);
END $$;

CREATE FUNCTION estoque.api_radesprocessar(p estoque.tp_api_raprocessar) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM estoque.ra_itens WHERE ra = p.ra AND status = 4) THEN
        RETURN ns.api_resultado_erro('A ordem de expedição não tem itens identificados para desfazer');
    END IF;
    UPDATE servicos.objetosservicosbase b SET situacao = 4
    FROM estoque.ra_itens ri WHERE ri.ra = p.ra AND ri.status = 4 AND b.objetoservicobase = ri.objetoservicobase;
    UPDATE estoque.ra_itens SET status = 2, lastupdate = now() WHERE ra = p.ra AND status = 4;
    UPDATE estoque.ra SET status = 2, lastupdate = now() WHERE ra = p.ra;
    PERFORM estoque.ra_historico(p.ra, p.usuario, 'Confirmação desfeita');
    RETURN ns.api_resultado_ok(p.ra::text);
END $$;

-- OrdemExpedicaoNovoByOSAPI (Gerar Ordem de Expedição of a service order): one RA for the service order with one item per service
-- order item (or only the one named). Deliveries and maintenance ship out (sinal 0); pick-ups
-- come back (sinal 1, the asset to pick up already on the item). Rescheduling (reagendado) makes
-- a new RA even when one exists and leaves the trips the order was on. Mensagem: the RA id.
CREATE TYPE estoque.tp_api_gerar_ra AS (documento uuid, origem int4, usuario uuid, ordemservicoobjetoservico text, reagendado bool);

CREATE FUNCTION estoque.api_gerar_ra_poros(p estoque.tp_api_gerar_ra) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_os servicos.ordensservicos;
        v_tipo int4;
        v_ra uuid := gen_random_uuid();
        v_osos uuid := nullif(p.ordemservicoobjetoservico, '')::uuid;
BEGIN
    SELECT * INTO v_os FROM servicos.ordensservicos WHERE ordemservico = p.documento;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Ordem de serviço não encontrada'); END IF;
    IF v_os.situacao = 5 THEN RETURN ns.api_resultado_erro('A ordem de serviço está cancelada'); END IF;
    IF v_os.os_virtual THEN RETURN ns.api_resultado_erro('Não é possível gerar Ordem de Expedição em OS Virtual'); END IF;
    IF NOT coalesce(p.reagendado, false) AND EXISTS (
        SELECT 1 FROM estoque.ra_itens ri JOIN estoque.ra ON ra.ra = ri.ra
        WHERE ra.documento = p.documento AND ri.status <> 9 AND (v_osos IS NULL OR ri.ordemservicoobjetoservico = v_osos)) THEN
        RETURN ns.api_resultado_erro('Já existe ordem de expedição para esta ordem de serviço');
    END IF;
    IF EXISTS (SELECT 1 FROM servicos.ordensservicosobjetosservicos osos JOIN estoque.produtos pr ON pr.produto = osos.produto_id
               WHERE osos.ordemservico_id = p.documento AND pr.unidadedemedida IS NULL) THEN
        RETURN ns.api_resultado_erro('Existem produtos da ordem de serviço sem unidade de medida');
    END IF;
    SELECT tipo INTO v_tipo FROM servicos.ordensservicos_categorias WHERE os_categoria = v_os.os_categoria;
    IF coalesce(p.reagendado, false) THEN
        UPDATE servicos.viagensordensservicos SET reagendado = true, lastupdate = now() WHERE ordemservico_id = p.documento;
        UPDATE servicos.viagensobjetosservicosbase SET reagendado = true, lastupdate = now() WHERE ordemservico_id = p.documento;
    END IF;
    INSERT INTO estoque.itens (id, produto)
    SELECT gen_random_uuid(), osos.produto_id FROM servicos.ordensservicosobjetosservicos osos
    WHERE osos.ordemservico_id = p.documento AND NOT EXISTS (SELECT 1 FROM estoque.itens i WHERE i.produto = osos.produto_id)
    GROUP BY osos.produto_id;
    INSERT INTO estoque.ra (ra, documento, sinal, status, estabelecimento, responsavel, data, origem, cliente, observacao)
    VALUES (v_ra, p.documento, CASE WHEN v_tipo IN (1, 4, 6) THEN 1 ELSE 0 END, 0, v_os.estabelecimento_id, p.usuario,
            coalesce(v_os.data_criacao, now()), 1, v_os.cliente_id, v_os.observacao);
    INSERT INTO estoque.ra_itens (ra, item, status, lastupdate, unidade, objetoservicobase, ordemservicoobjetoservico,
                                  valor_base, quantidade_requisitada)
    SELECT v_ra, (SELECT min(i.id::text)::uuid FROM estoque.itens i WHERE i.produto = osos.produto_id), 0, now(), pr.unidadedemedida,
           CASE WHEN v_tipo IN (1, 4, 6) THEN coalesce(osos.objetoservicobasearetirar_id, osos.objetoservicobase_id) END,
           osos.ordemservicoobjetoservico, 0, 1
    FROM servicos.ordensservicosobjetosservicos osos JOIN estoque.produtos pr ON pr.produto = osos.produto_id
    WHERE osos.ordemservico_id = p.documento AND (v_osos IS NULL OR osos.ordemservicoobjetoservico = v_osos);
    IF NOT FOUND THEN
        DELETE FROM estoque.ra WHERE ra = v_ra;
        RETURN ns.api_resultado_erro('A ordem de serviço não tem itens');
    END IF;
    PERFORM estoque.ra_historico(v_ra, p.usuario, 'Gerada pela ordem de serviço ' || v_os.numero);
    RETURN ns.api_resultado_ok(v_ra::text);
END $$;

