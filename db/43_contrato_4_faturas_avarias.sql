-- Pedido, contract side: rental invoices (pre-invoices, model PRE, with their bill) issued one by
-- one or in a batch and cancelled, and damage management (records, items, closing, billing).

-- Issues one invoice: it gets the next number of its establishment and the issue date. Allowed
-- while it is not issued (number "-") or was cancelled, and when its bill is paid or the business
-- type lets invoices of open bills be issued. Returns why not, or NULL once issued.
CREATE FUNCTION servicos.emite_fatura(p_fatura uuid, p_data timestamp) RETURNS text
LANGUAGE plpgsql AS $$
DECLARE f ns.df_docfis; v_quitado bool; v_aberto_permitido bool; v_numero text;
BEGIN
    SELECT * INTO f FROM ns.df_docfis WHERE id = p_fatura AND modelo = 'PRE';
    IF f.id IS NULL THEN RETURN 'Fatura não encontrada.'; END IF;
    IF f.numero <> '-' AND f.situacao <> 13 THEN RETURN 'A fatura ' || f.numero || ' já foi emitida.'; END IF;
    SELECT bool_and(t.situacao = 1), bool_or(coalesce(a.podegerarfaturatituloaberto, false))
    INTO v_quitado, v_aberto_permitido
    FROM ns.df_servicos s JOIN financas.titulos t ON t.id = s.titulo
    LEFT JOIN financas.contratos c ON c.contrato = s.contrato
    LEFT JOIN crm.negocios n ON n.documento = c.pedido_id
    LEFT JOIN crm.negociosoperacoes a ON a.proposta_operacao = n.id_operacao
    WHERE s.id_docfis = f.id;
    IF NOT coalesce(v_quitado, false) AND NOT coalesce(v_aberto_permitido, false) THEN
        RETURN 'A fatura só pode ser emitida quando o título estiver quitado';
    END IF;
    SELECT (coalesce(max(numero::int8), 0) + 1)::text INTO v_numero FROM ns.df_docfis
    WHERE modelo = 'PRE' AND id_estabelecimento IS NOT DISTINCT FROM f.id_estabelecimento AND numero ~ '^[0-9]+$';
    UPDATE ns.df_docfis SET numero = v_numero, emissao = p_data, situacao = 0, cancelado = false WHERE id = f.id;
    INSERT INTO ns.df_logdocumentos (data, id_docfis, acao, mensagem) VALUES (now(), f.id, 'EMISSAO', 'Fatura ' || v_numero || ' emitida.');
    RETURN NULL;
END $$;

CREATE TYPE servicos.tp_fatura AS (fatura uuid, data timestamp);

CREATE FUNCTION servicos.api_emitirfatura(p servicos.tp_fatura) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.emite_fatura(p.fatura, coalesce(p.data, current_date));
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    RETURN ns.api_resultado_ok((SELECT numero FROM ns.df_docfis WHERE id = p.fatura));
END $$;

-- Cancels an issued invoice (situation 13); it can be issued again later.
CREATE FUNCTION servicos.api_cancelarfatura(p servicos.tp_fatura) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE f ns.df_docfis;
BEGIN
    SELECT * INTO f FROM ns.df_docfis WHERE id = p.fatura AND modelo = 'PRE';
    IF f.id IS NULL THEN RETURN ns.api_resultado_erro('Fatura não encontrada.'); END IF;
    IF f.numero = '-' THEN RETURN ns.api_resultado_erro('A fatura ainda não foi emitida.'); END IF;
    IF f.situacao = 13 THEN RETURN ns.api_resultado_erro('A fatura já está cancelada.'); END IF;
    UPDATE ns.df_docfis SET situacao = 13, cancelado = true WHERE id = f.id;
    INSERT INTO ns.df_logdocumentos (data, id_docfis, acao, mensagem)
    VALUES (coalesce(p.data, now()), f.id, 'CANCELAMENTO', 'Fatura ' || f.numero || ' cancelada.');
    RETURN ns.api_resultado_ok(f.numero);
END $$;

-- Batch issue of the invoices given (ids separated by commas): all of them or none.
CREATE TYPE servicos.tp_emitirfatura_v2 AS (faturas text, data timestamp);
CREATE FUNCTION servicos.api_emitirfatura_v2(p servicos.tp_emitirfatura_v2) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid; v_erro text; v_qtd int := 0;
BEGIN
    IF coalesce(trim(p.faturas), '') = '' THEN RETURN ns.api_resultado_erro('Nenhuma fatura informada.'); END IF;
    FOREACH v_id IN ARRAY string_to_array(replace(p.faturas, ' ', ''), ',')::uuid[] LOOP
        v_erro := servicos.emite_fatura(v_id, coalesce(p.data, current_date));
        IF v_erro IS NOT NULL THEN RAISE EXCEPTION USING MESSAGE = v_erro, ERRCODE = 'P0001'; END IF;
        v_qtd := v_qtd + 1;
    END LOOP;
    RETURN ns.api_resultado_ok(v_qtd || ' fatura(s) emitida(s).');
EXCEPTION WHEN raise_exception THEN
    RETURN ns.api_resultado_erro(SQLERRM);
END $$;

---------------------------------------------------------------------------------------------------
-- Damage management.

CREATE TYPE locacoes.tp_gestaoavaria AS (gestao_avaria uuid, tratamento int4, observacao text, ordemservico_retirada uuid, objetoservicobase uuid,
    contrato uuid, processado bool);

CREATE FUNCTION locacoes.gestaoavaria_invalida(p locacoes.tp_gestaoavaria) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.tratamento NOT IN (0, 200) THEN 'O tratamento é obrigatório.'
                WHEN p.tratamento = 0 AND coalesce(trim(p.observacao), '') = '' THEN 'A observação é obrigatória quando há liberação da taxa.'
                WHEN ns.id_informado(p.ordemservico_retirada) IS NULL THEN 'A OS de retirada é obrigatória.'
                WHEN ns.id_informado(p.contrato) IS NULL THEN 'O contrato da OS é obrigatório.'
                WHEN ns.id_informado(p.objetoservicobase) IS NULL THEN 'O ativo da OS é obrigatório.' END
$$;

CREATE FUNCTION locacoes.api_gestaoavarianovo(p locacoes.tp_gestaoavaria) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.gestao_avaria), gen_random_uuid()); v_erro text := locacoes.gestaoavaria_invalida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF EXISTS (SELECT 1 FROM locacoes.gestao_avarias WHERE ordemservico_retirada = p.ordemservico_retirada AND objetoservicobase = p.objetoservicobase) THEN
        RETURN ns.api_resultado_erro('Já existe gestão de avaria para este ativo nesta OS.');
    END IF;
    INSERT INTO locacoes.gestao_avarias (gestao_avaria, contrato, objetoservicobase, ordemservico_retirada, tratamento, observacao, created_by)
    VALUES (v_id, p.contrato, p.objetoservicobase, p.ordemservico_retirada, p.tratamento, p.observacao,
            (SELECT login FROM ns.usuarios WHERE usuario = locacoes.usuario_sessao()));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_gestaoavariaalterar(p locacoes.tp_gestaoavaria) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := locacoes.gestaoavaria_invalida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF (SELECT processado FROM locacoes.gestao_avarias WHERE gestao_avaria = p.gestao_avaria) THEN
        RETURN ns.api_resultado_erro('Gestão de avaria encerrada não pode ser alterada.');
    END IF;
    UPDATE locacoes.gestao_avarias SET tratamento = p.tratamento, observacao = p.observacao, updated_at = now(),
           updated_by = (SELECT login FROM ns.usuarios WHERE usuario = locacoes.usuario_sessao())
    WHERE gestao_avaria = p.gestao_avaria;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Gestão de avaria não encontrada.'); END IF;
    RETURN ns.api_resultado_ok(p.gestao_avaria::text);
END $$;

-- Encerrar (processado true) and Desfazer Encerramento (false, while nothing was billed).
CREATE FUNCTION locacoes.api_gestaoavariaprocessar(p locacoes.tp_gestaoavaria) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE g locacoes.gestao_avarias;
BEGIN
    SELECT * INTO g FROM locacoes.gestao_avarias WHERE gestao_avaria = p.gestao_avaria;
    IF g.gestao_avaria IS NULL THEN RETURN ns.api_resultado_erro('Gestão de avaria não encontrada.'); END IF;
    IF p.processado THEN
        IF g.processado THEN RETURN ns.api_resultado_erro('A gestão de avaria já está encerrada.'); END IF;
        IF g.tratamento = 200 AND NOT EXISTS (SELECT 1 FROM locacoes.gestao_avarias_itens WHERE gestao_avaria = g.gestao_avaria) THEN
            RETURN ns.api_resultado_erro('Não é possível encerrar a Gestão de Avaria com Taxa Cobrada sem informar os itens');
        END IF;
    ELSE
        IF NOT g.processado THEN RETURN ns.api_resultado_erro('A gestão de avaria não está encerrada.'); END IF;
        IF g.id_rps IS NOT NULL OR g.id_fatura IS NOT NULL THEN
            RETURN ns.api_resultado_erro('Não é possível desfazer o encerramento, pois existe um faturamento aberto.');
        END IF;
    END IF;
    UPDATE locacoes.gestao_avarias SET processado = p.processado WHERE gestao_avaria = g.gestao_avaria;
    RETURN ns.api_resultado_ok(g.gestao_avaria::text);
END $$;

-- Billing of a closed record with the fee charged: an RPS (model RPS, the next number of the
-- establishment) of the items' total, one line per item.
CREATE FUNCTION locacoes.api_gestaoavariagerarrps(p locacoes.tp_gestaoavaria) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE g locacoes.gestao_avarias; c financas.contratos; v_total numeric; v_rps uuid := gen_random_uuid(); v_numero text;
BEGIN
    SELECT * INTO g FROM locacoes.gestao_avarias WHERE gestao_avaria = p.gestao_avaria;
    IF g.gestao_avaria IS NULL THEN RETURN ns.api_resultado_erro('Gestão de avaria não encontrada.'); END IF;
    IF NOT g.processado THEN RETURN ns.api_resultado_erro('Encerre a gestão de avaria antes de gerar o faturamento.'); END IF;
    IF g.tratamento <> 200 THEN RETURN ns.api_resultado_erro('Somente a gestão de avaria com taxa cobrada gera faturamento.'); END IF;
    IF g.id_rps IS NOT NULL THEN RETURN ns.api_resultado_erro('O faturamento desta gestão de avaria já foi gerado.'); END IF;
    SELECT sum(quantidade * valor_unitario) INTO v_total FROM locacoes.gestao_avarias_itens WHERE gestao_avaria = g.gestao_avaria;
    IF v_total IS NULL THEN RETURN ns.api_resultado_erro('A gestão de avaria não possui itens.'); END IF;
    SELECT * INTO c FROM financas.contratos WHERE contrato = g.contrato;
    SELECT (coalesce(max(numero::int8), 0) + 1)::text INTO v_numero FROM ns.df_docfis
    WHERE modelo = 'RPS' AND id_estabelecimento = c.estabelecimento AND numero ~ '^[0-9]+$';
    INSERT INTO ns.df_docfis (id, dataentradasaida, dataprevisao_entradasaida, emissao, situacao, numero, contrato, sinal, modelo, valor, cancelado,
                              id_pessoa, id_estabelecimento)
    VALUES (v_rps, now(), now(), now(), 0, v_numero, c.contrato, 0, 'RPS', v_total, false, c.participante, c.estabelecimento);
    INSERT INTO ns.df_linhas (id_docfis, idorigemlinha) SELECT v_rps, gestao_avaria_item FROM locacoes.gestao_avarias_itens WHERE gestao_avaria = g.gestao_avaria;
    UPDATE locacoes.gestao_avarias SET id_rps = v_rps WHERE gestao_avaria = g.gestao_avaria;
    RETURN ns.api_resultado_ok(v_numero);
END $$;

-- "Gerar (Pré-)fatura de Avaria": a rental invoice not issued yet (number "-") with an open bill of
-- the items' total, due in 10 days.
CREATE TYPE public.tp_insere_fatura_avaria_locacoes AS (gestao_avaria uuid, contrato uuid, objetoservicobase uuid, ordemservico_retirada uuid);
CREATE FUNCTION public.api_insere_fatura_avaria_locacoes(p public.tp_insere_fatura_avaria_locacoes) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE g locacoes.gestao_avarias; c financas.contratos; v_total numeric; v_fatura uuid := gen_random_uuid(); v_titulo uuid := gen_random_uuid();
BEGIN
    SELECT * INTO g FROM locacoes.gestao_avarias WHERE gestao_avaria = p.gestao_avaria;
    IF g.gestao_avaria IS NULL THEN RETURN ns.api_resultado_erro('Gestão de avaria não encontrada.'); END IF;
    IF g.id_fatura IS NOT NULL THEN RETURN ns.api_resultado_erro('A fatura desta gestão de avaria já foi gerada.'); END IF;
    IF g.ordemservico_retirada <> p.ordemservico_retirada OR g.objetoservicobase <> p.objetoservicobase THEN
        RETURN ns.api_resultado_erro('O ativo selecionado na avaria não foi localizado nos equipamentos da Ordem de Serviço.');
    END IF;
    SELECT sum(quantidade * valor_unitario) INTO v_total FROM locacoes.gestao_avarias_itens WHERE gestao_avaria = g.gestao_avaria;
    IF v_total IS NULL THEN RETURN ns.api_resultado_erro('A gestão de avaria não possui itens.'); END IF;
    SELECT * INTO c FROM financas.contratos WHERE contrato = g.contrato;
    INSERT INTO financas.titulos (id, numero, vencimento, valor, situacao, id_pessoa, contratos, sinal)
    VALUES (v_titulo, 'AV' || g.numero, current_date + 10, v_total, 0, c.participante, c.codigo, 0);
    INSERT INTO ns.df_docfis (id, dataentradasaida, dataprevisao_entradasaida, emissao, situacao, numero, contrato, sinal, modelo, valor, cancelado,
                              id_pessoa, id_estabelecimento)
    VALUES (v_fatura, now(), now(), now(), 0, '-', c.contrato, 0, 'PRE', v_total, false, c.participante, c.estabelecimento);
    INSERT INTO ns.df_servicos (id_docfis, titulo, contrato) VALUES (v_fatura, v_titulo, c.contrato);
    UPDATE locacoes.gestao_avarias SET id_fatura = v_fatura WHERE gestao_avaria = g.gestao_avaria;
    RETURN ns.api_resultado_ok(v_fatura::text);
END $$;

CREATE TYPE locacoes.tp_gestaoavariaitem AS (gestao_avaria_item uuid, gestao_avaria uuid, itemfaturamento uuid, quantidade numeric, valor_unitario numeric);
CREATE TYPE locacoes.tp_gestaoavariaitemexcluir AS (gestao_avaria_item uuid);

CREATE FUNCTION locacoes.gestaoavaria_aberta(p_gestao_avaria uuid) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN g.gestao_avaria IS NULL THEN 'Gestão de avaria não encontrada.'
                WHEN g.processado THEN 'Gestão de avaria encerrada não pode ser alterada.' END
    FROM (SELECT p_gestao_avaria) x LEFT JOIN locacoes.gestao_avarias g ON g.gestao_avaria = p_gestao_avaria
$$;

CREATE FUNCTION locacoes.api_gestaoavariaitemnovo(p locacoes.tp_gestaoavariaitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.gestao_avaria_item), gen_random_uuid()); v_erro text := locacoes.gestaoavaria_aberta(p.gestao_avaria);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF coalesce(p.quantidade, 0) <= 0 THEN RETURN ns.api_resultado_erro('A quantidade deve ser maior que zero.'); END IF;
    IF coalesce(p.valor_unitario, 0) < 0 THEN RETURN ns.api_resultado_erro('O valor não pode ser negativo.'); END IF;
    IF NOT EXISTS (SELECT 1 FROM servicos.servicos WHERE id = p.itemfaturamento) THEN RETURN ns.api_resultado_erro('Item de faturamento não encontrado.'); END IF;
    INSERT INTO locacoes.gestao_avarias_itens (gestao_avaria_item, gestao_avaria, itemfaturamento, quantidade, valor_unitario, lastupdate)
    VALUES (v_id, p.gestao_avaria, p.itemfaturamento, p.quantidade, p.valor_unitario, now());
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_gestaoavariaitemalterar(p locacoes.tp_gestaoavariaitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := locacoes.gestaoavaria_aberta(p.gestao_avaria);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF coalesce(p.quantidade, 0) <= 0 THEN RETURN ns.api_resultado_erro('A quantidade deve ser maior que zero.'); END IF;
    IF coalesce(p.valor_unitario, 0) < 0 THEN RETURN ns.api_resultado_erro('O valor não pode ser negativo.'); END IF;
    UPDATE locacoes.gestao_avarias_itens SET itemfaturamento = p.itemfaturamento, quantidade = p.quantidade, valor_unitario = p.valor_unitario,
           lastupdate = now()
    WHERE gestao_avaria_item = p.gestao_avaria_item;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Item da gestão de avaria não encontrado.'); END IF;
    RETURN ns.api_resultado_ok(p.gestao_avaria_item::text);
END $$;

CREATE FUNCTION locacoes.api_gestaoavariaitemexcluir(p locacoes.tp_gestaoavariaitemexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := locacoes.gestaoavaria_aberta((SELECT gestao_avaria FROM locacoes.gestao_avarias_itens WHERE gestao_avaria_item = p.gestao_avaria_item));
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    DELETE FROM locacoes.gestao_avarias_itens WHERE gestao_avaria_item = p.gestao_avaria_item;
    RETURN ns.api_resultado_ok(p.gestao_avaria_item::text);
END $$;
