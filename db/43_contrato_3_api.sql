-- Pedido, contract side: the api_* functions the contract screens' *API models call. Each takes
-- one row whose fields follow the model's properties in order (Dalnovio.API APIModel.MakeParameters) and
-- answers ns.api_resultado_ok / api_resultado_erro. An id sent empty (all zeros) is a new one.

-- Contract items created from effective shipments point at the shipped product.
ALTER TABLE financas.itenscontratos ADD COLUMN envioproduto uuid;

---------------------------------------------------------------------------------------------------
-- Contract: external code, customer change, custom contract file, exemption days, processing.

CREATE TYPE locacoes.tp_contrato_numero_externo AS (contrato uuid, numero_externo text);
CREATE FUNCTION locacoes.api_contrato_numero_externo_alterar_api(p locacoes.tp_contrato_numero_externo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE financas.contratos SET numero_externo = nullif(p.numero_externo, '') WHERE contrato = p.contrato;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Contrato não encontrado.'); END IF;
    RETURN ns.api_resultado_ok('Código externo alterado.');
END $$;

-- The contract passes to another customer; the change is kept in the contract's history.
CREATE TYPE locacoes.tp_contrato_troca_cliente AS (contrato uuid, cliente_atual uuid, observacao text);
CREATE FUNCTION locacoes.api_contrato_troca_cliente(p locacoes.tp_contrato_troca_cliente) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE c financas.contratos; v_nome text;
BEGIN
    SELECT * INTO c FROM financas.contratos WHERE contrato = p.contrato;
    IF c.contrato IS NULL THEN RETURN ns.api_resultado_erro('Contrato não encontrado.'); END IF;
    IF c.cancelado THEN RETURN ns.api_resultado_erro('Não é permitido trocar o cliente de um contrato finalizado.'); END IF;
    SELECT nome INTO v_nome FROM ns.pessoas WHERE id = p.cliente_atual;
    IF v_nome IS NULL THEN RETURN ns.api_resultado_erro('Cliente não encontrado.'); END IF;
    IF p.cliente_atual = c.participante THEN RETURN ns.api_resultado_erro('Selecione um cliente diferente do cliente atual.'); END IF;
    IF coalesce(trim(p.observacao), '') = '' THEN RETURN ns.api_resultado_erro('A observação da troca deve ser informada.'); END IF;
    UPDATE financas.contratos SET participante = p.cliente_atual WHERE contrato = p.contrato;
    INSERT INTO locacoes.historicos_trocas_clientes (contrato, usuario, cliente_anterior, cliente_atual, observacao)
    VALUES (p.contrato, locacoes.usuario_sessao(), c.participante, p.cliente_atual, p.observacao);
    RETURN ns.api_resultado_ok('Cliente do contrato ' || c.codigo || ' trocado para ' || v_nome || '.');
END $$;

-- The contract's custom file: a new one replaces the one it had.
CREATE TYPE locacoes.tp_arquivocontrato AS (contrato_id uuid, nome_arquivo text, dados bytea);
CREATE TYPE locacoes.tp_arquivocontratoexcluir AS (contrato_id uuid);

CREATE FUNCTION locacoes.api_arquivocontratonovo(p locacoes.tp_arquivocontrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_antigo uuid; v_id uuid := gen_random_uuid();
BEGIN
    SELECT arquivo_contrato_id INTO v_antigo FROM financas.contratos WHERE contrato = p.contrato_id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Contrato não encontrado.'); END IF;
    IF p.dados IS NULL OR length(p.dados) = 0 THEN RETURN ns.api_resultado_erro('O arquivo está vazio.'); END IF;
    INSERT INTO locacoes.arquivos_contratos (arquivo_contrato_id, nome_arquivo, dados) VALUES (v_id, p.nome_arquivo, p.dados);
    UPDATE financas.contratos SET arquivo_contrato_id = v_id WHERE contrato = p.contrato_id;
    DELETE FROM locacoes.arquivos_contratos WHERE arquivo_contrato_id = v_antigo;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_arquivocontratoexcluir(p locacoes.tp_arquivocontratoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_arquivo uuid;
BEGIN
    SELECT arquivo_contrato_id INTO v_arquivo FROM financas.contratos WHERE contrato = p.contrato_id;
    IF v_arquivo IS NULL THEN RETURN ns.api_resultado_erro('O contrato não possui contrato personalizado.'); END IF;
    UPDATE financas.contratos SET arquivo_contrato_id = NULL WHERE contrato = p.contrato_id;
    DELETE FROM locacoes.arquivos_contratos WHERE arquivo_contrato_id = v_arquivo;
    RETURN ns.api_resultado_ok(v_arquivo::text);
END $$;

-- Days after shipping and before returning that are not charged.
CREATE TYPE locacoes.tp_diasisencao AS (contrato_id uuid, dias_envio int4, dias_retorno int4);

CREATE FUNCTION locacoes.api_diasisencaonovo(p locacoes.tp_diasisencao) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF p.dias_envio < 0 OR p.dias_retorno < 0 THEN RETURN ns.api_resultado_erro('Os dias de isenção não podem ser negativos.'); END IF;
    IF NOT EXISTS (SELECT 1 FROM financas.contratos WHERE contrato = p.contrato_id) THEN
        RETURN ns.api_resultado_erro('Contrato não encontrado.');
    END IF;
    INSERT INTO locacoes.diasisencao (contrato_id, dias_envio, dias_retorno) VALUES (p.contrato_id, p.dias_envio, p.dias_retorno);
    RETURN ns.api_resultado_ok(p.contrato_id::text);
END $$;

CREATE FUNCTION locacoes.api_diasisencaoalterar(p locacoes.tp_diasisencao) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF p.dias_envio < 0 OR p.dias_retorno < 0 THEN RETURN ns.api_resultado_erro('Os dias de isenção não podem ser negativos.'); END IF;
    UPDATE locacoes.diasisencao SET dias_envio = p.dias_envio, dias_retorno = p.dias_retorno WHERE contrato_id = p.contrato_id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Dias de isenção não encontrados.'); END IF;
    RETURN ns.api_resultado_ok(p.contrato_id::text);
END $$;

-- "Atualizar Processamento": the contract's next processing is the given month, so the items
-- (not cancelled) were billed up to the day before it.
CREATE TYPE financas.tp_atualiza_proximo_processamento AS (mes int4, ano int4, contrato uuid);
CREATE FUNCTION financas.atualiza_proximo_processamento(p financas.tp_atualiza_proximo_processamento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE c financas.contratos;
BEGIN
    IF p.mes NOT BETWEEN 1 AND 12 THEN RETURN ns.api_resultado_erro('Mês inválido.'); END IF;
    SELECT * INTO c FROM financas.contratos WHERE contrato = p.contrato;
    IF c.contrato IS NULL THEN RETURN ns.api_resultado_erro('Contrato não encontrado.'); END IF;
    IF c.cancelado THEN RETURN ns.api_resultado_erro('O contrato está finalizado.'); END IF;
    IF make_date(p.ano, p.mes, 1) <= date_trunc('month', c.datainicial) THEN
        RETURN ns.api_resultado_erro('O próximo processamento deve ser posterior ao mês de início do contrato.');
    END IF;
    UPDATE financas.itenscontratos SET ultimadataprocessamento = make_date(p.ano, p.mes, 1) - 1, lastupdate = now()
    WHERE contrato = p.contrato AND NOT coalesce(cancelado, false);
    RETURN ns.api_resultado_ok('Próximo processamento do contrato ' || c.codigo || ' atualizado para ' || lpad(p.mes::text, 2, '0') || '/' || p.ano || '.');
END $$;

-- Undoes the contract's processing: the items are no longer processed nor billed, the occurrences
-- no longer belong to a processing. Not while an issued invoice of the contract stands.
CREATE TYPE financas.tp_contratodesprocessar AS (contrato uuid);
CREATE FUNCTION financas.api_contratodesprocessarapi(p financas.tp_contratodesprocessar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM financas.contratos WHERE contrato = p.contrato) THEN RETURN ns.api_resultado_erro('Contrato não encontrado.'); END IF;
    IF EXISTS (SELECT 1 FROM ns.df_servicos s JOIN ns.df_docfis f ON f.id = s.id_docfis
               WHERE s.contrato = p.contrato AND f.modelo = 'PRE' AND f.numero <> '-' AND f.situacao <> 13) THEN
        RETURN ns.api_resultado_erro('O contrato possui faturas emitidas.');
    END IF;
    UPDATE financas.ocorrenciascontratos SET processamentocontrato = NULL
    WHERE itemcontrato IN (SELECT itemcontrato FROM financas.itenscontratos WHERE contrato = p.contrato);
    UPDATE financas.itenscontratos SET processado = false, ultimadataprocessamento = NULL, lastupdate = now() WHERE contrato = p.contrato;
    RETURN ns.api_resultado_ok(p.contrato::text);
END $$;

---------------------------------------------------------------------------------------------------
-- Contract items: removal of one (with its history) or of several, release for partial delivery.

CREATE TYPE locacoes.tp_remocaoitemcontrato AS (item uuid, item_faturamento uuid, contrato uuid, motivo text);
CREATE FUNCTION locacoes.api_remocaoitemcontratoapi(p locacoes.tp_remocaoitemcontrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE i financas.itenscontratos;
BEGIN
    SELECT * INTO i FROM financas.itenscontratos WHERE itemcontrato = p.item AND contrato = p.contrato;
    IF i.itemcontrato IS NULL THEN RETURN ns.api_resultado_erro('Item não encontrado no contrato.'); END IF;
    IF coalesce(trim(p.motivo), '') = '' THEN RETURN ns.api_resultado_erro('O motivo deve ser informado!'); END IF;
    IF coalesce(i.processado, false) THEN RETURN ns.api_resultado_erro('O item ' || i.codigo || ' já foi processado e não pode ser removido.'); END IF;
    INSERT INTO locacoes.historicos (descricao, motivo, id_usuario, tipo, id_contrato, id_item)
    VALUES ('Remoção do item ' || i.codigo, trim(p.motivo), locacoes.usuario_sessao(), 1, p.contrato, p.item);
    DELETE FROM financas.ocorrenciascontratos WHERE itemcontrato = p.item;
    DELETE FROM financas.itenscontratos WHERE itemcontrato = p.item;
    RETURN ns.api_resultado_ok('Item ' || i.codigo || ' removido do contrato.');
END $$;

-- "Remover itens do contrato": items (comma-separated ids) not cancelled nor processed.
CREATE TYPE crm.tp_retiraritenscontrato AS (contrato uuid, itens_str text, motivo text);
CREATE FUNCTION crm.api_retiraritenscontrato(p crm.tp_retiraritenscontrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_itens uuid[] := string_to_array(replace(p.itens_str, ' ', ''), ',')::uuid[]; i financas.itenscontratos;
BEGIN
    IF coalesce(trim(p.motivo), '') = '' THEN RETURN ns.api_resultado_erro('Deve-se informar o motivo para retirar os itens do contrato'); END IF;
    FOR i IN SELECT * FROM financas.itenscontratos WHERE itemcontrato = ANY (v_itens) LOOP
        IF i.contrato <> p.contrato THEN RETURN ns.api_resultado_erro('Os itens não possuem o mesmo contrato'); END IF;
        IF coalesce(i.cancelado, false) OR coalesce(i.processado, false) THEN
            RETURN ns.api_resultado_erro('O item ' || i.codigo || ' não pode ser retirado do contrato.');
        END IF;
        INSERT INTO locacoes.historicos (descricao, motivo, id_usuario, tipo, id_contrato, id_item)
        VALUES ('Remoção do item ' || i.codigo, trim(p.motivo), locacoes.usuario_sessao(), 1, p.contrato, i.itemcontrato);
    END LOOP;
    DELETE FROM financas.ocorrenciascontratos WHERE itemcontrato = ANY (v_itens);
    DELETE FROM financas.itenscontratos WHERE itemcontrato = ANY (v_itens);
    RETURN ns.api_resultado_ok(array_length(v_itens, 1) || ' item(ns) retirado(s) do contrato.');
END $$;

-- Expedition orders (RA, exit) for the contract's items released for partial delivery: one per
-- expedicao_locacao that has none yet, with one item per contract item (its product).
CREATE TYPE estoque.tp_gerar_ra_por_itens_contratos AS (documento uuid, origem int4, usuario uuid, ordemservicoobjetoservico text, reagendado bool);
CREATE FUNCTION estoque.api_gerar_ra_por_itens_contratos(p estoque.tp_gerar_ra_por_itens_contratos) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_ras int := 0; r record;
BEGIN
    FOR r IN SELECT DISTINCT ic.expedicao_locacao FROM financas.itenscontratos ic
             WHERE ic.contrato = p.documento AND ic.liberada_entrega_parcial AND ic.expedicao_locacao IS NOT NULL
               AND NOT EXISTS (SELECT 1 FROM estoque.ra WHERE ra.ra = ic.expedicao_locacao) LOOP
        INSERT INTO estoque.ra (ra, documento, sinal, status) VALUES (r.expedicao_locacao, p.documento, 0, 0);
        INSERT INTO estoque.itens (produto)
        SELECT DISTINCT sv.produto FROM financas.itenscontratos ic JOIN servicos.servicos sv ON sv.id = ic.servico
        WHERE ic.expedicao_locacao = r.expedicao_locacao AND sv.produto IS NOT NULL
          AND NOT EXISTS (SELECT 1 FROM estoque.itens it WHERE it.produto = sv.produto);
        INSERT INTO estoque.ra_itens (ra, item, status, lastupdate, unidade, quantidade_requisitada)
        SELECT r.expedicao_locacao, (SELECT it.id FROM estoque.itens it WHERE it.produto = sv.produto LIMIT 1), 0, now(), pr.unidadedemedida, 1
        FROM financas.itenscontratos ic
        JOIN servicos.servicos sv ON sv.id = ic.servico
        JOIN estoque.produtos pr ON pr.produto = sv.produto AND pr.unidadedemedida IS NOT NULL
        WHERE ic.expedicao_locacao = r.expedicao_locacao;
        IF NOT FOUND THEN RETURN ns.api_resultado_erro('Os itens liberados não têm produto com unidade para a ordem de expedição.'); END IF;
        v_ras := v_ras + 1;
    END LOOP;
    IF v_ras = 0 THEN RETURN ns.api_resultado_erro('Não há itens liberados para gerar a ordem de expedição.'); END IF;
    RETURN ns.api_resultado_ok(v_ras || ' ordem(ns) de expedição gerada(s).');
END $$;

-- After a partial delivery release: the order's delivery date is the earliest forecast of the
-- contract's released items still without an expedition.
CREATE TYPE locacoes.tp_atualiza_dados_negocio_contrato AS (contrato uuid);
CREATE FUNCTION locacoes.api_atualiza_dados_negocio_contrato(p locacoes.tp_atualiza_dados_negocio_contrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_data timestamp;
BEGIN
    SELECT min(ic.data_previsao_locacao) INTO v_data FROM financas.itenscontratos ic
    WHERE ic.contrato = p.contrato AND ic.liberada_entrega_parcial AND NOT coalesce(ic.cancelado, false)
      AND NOT EXISTS (SELECT 1 FROM servicos.ordensservicosobjetosservicos o WHERE o.propostaitemcontrato_id = ic.id_item_faturamento);
    UPDATE crm.negocios n SET datadeentrega_retirada = coalesce(v_data, n.datadeentrega_retirada), lastupdate = now()
    FROM financas.contratos c WHERE c.contrato = p.contrato AND n.documento = c.pedido_id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Pedido do contrato não encontrado.'); END IF;
    RETURN ns.api_resultado_ok(p.contrato::text);
END $$;

---------------------------------------------------------------------------------------------------
-- Suspensions and reactivations of billing (occurrences of contract items).

CREATE TYPE financas.tp_ocorrenciacontrato AS (ocorrenciacontrato text, itemcontrato text, tipo int4, ndias int4, valor numeric,
    observacao text, data timestamp, ocorrenciacontratoorigem text);
CREATE TYPE financas.tp_ocorrenciacontratoexcluir AS (ocorrenciacontrato text);

CREATE FUNCTION financas.api_ocorrenciacontratonovo(p financas.tp_ocorrenciacontrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.ocorrenciacontrato, '')::uuid, gen_random_uuid()); i record;
BEGIN
    SELECT * INTO i FROM financas.vw_itenscontratos_locacao WHERE itemcontrato = nullif(p.itemcontrato, '')::uuid;
    IF i.itemcontrato IS NULL THEN RETURN ns.api_resultado_erro('Item de contrato não encontrado.'); END IF;
    IF i.cancelado THEN RETURN ns.api_resultado_erro('O item ' || i.codigo || ' está finalizado.'); END IF;
    IF p.data < i.ultimadataprocessamento THEN RETURN ns.api_resultado_erro('A data não pode ser inferior a última data de processamento'); END IF;
    IF p.ndias < 0 THEN RETURN ns.api_resultado_erro('O número de dias não pode ser negativo.'); END IF;
    IF p.observacao = 'SUSPENSAOLOCACAO' AND i.tiposuspensao <> 0 THEN
        RETURN ns.api_resultado_erro('O item ' || i.codigo || ' já está suspenso.');
    END IF;
    INSERT INTO financas.ocorrenciascontratos (ocorrenciacontrato, itemcontrato, tipo, ndias, valor, observacao, data, mes, ano,
                                               ocorrenciacontratoorigem)
    VALUES (v_id, i.itemcontrato, p.tipo, p.ndias, p.valor, p.observacao, p.data, extract(month FROM p.data), extract(year FROM p.data),
            nullif(p.ocorrenciacontratoorigem, '')::uuid);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION financas.api_ocorrenciacontratoalterar(p financas.tp_ocorrenciacontrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE o financas.ocorrenciascontratos;
BEGIN
    SELECT * INTO o FROM financas.ocorrenciascontratos WHERE ocorrenciacontrato = nullif(p.ocorrenciacontrato, '')::uuid;
    IF o.ocorrenciacontrato IS NULL THEN RETURN ns.api_resultado_erro('Ocorrência não encontrada.'); END IF;
    IF o.processamentocontrato IS NOT NULL THEN RETURN ns.api_resultado_erro('Não é possível alterar uma ocorrência processada.'); END IF;
    IF p.ndias < 0 THEN RETURN ns.api_resultado_erro('O número de dias não pode ser negativo.'); END IF;
    UPDATE financas.ocorrenciascontratos
    SET tipo = p.tipo, ndias = p.ndias, valor = p.valor, observacao = p.observacao, data = p.data,
        mes = extract(month FROM p.data), ano = extract(year FROM p.data)
    WHERE ocorrenciacontrato = o.ocorrenciacontrato;
    RETURN ns.api_resultado_ok(o.ocorrenciacontrato::text);
END $$;

-- Deleting a suspension deletes the reactivation that ends it.
CREATE FUNCTION financas.api_ocorrenciacontratoexcluir(p financas.tp_ocorrenciacontratoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE o financas.ocorrenciascontratos;
BEGIN
    SELECT * INTO o FROM financas.ocorrenciascontratos WHERE ocorrenciacontrato = nullif(p.ocorrenciacontrato, '')::uuid;
    IF o.ocorrenciacontrato IS NULL THEN RETURN ns.api_resultado_erro('Ocorrência não encontrada.'); END IF;
    IF o.processamentocontrato IS NOT NULL
       OR EXISTS (SELECT 1 FROM financas.ocorrenciascontratos r WHERE r.ocorrenciacontratoorigem = o.ocorrenciacontrato AND r.processamentocontrato IS NOT NULL) THEN
        RETURN ns.api_resultado_erro('Não é possível excluir uma ocorrência processada.');
    END IF;
    DELETE FROM financas.ocorrenciascontratos WHERE ocorrenciacontratoorigem = o.ocorrenciacontrato OR ocorrenciacontrato = o.ocorrenciacontrato;
    RETURN ns.api_resultado_ok(o.ocorrenciacontrato::text);
END $$;

---------------------------------------------------------------------------------------------------
-- E-mails of a contract.

CREATE TYPE financas.tp_emailcontrato AS (emailcontrato uuid, email text, nome text, contrato uuid, responsavel bool, tipo_contato int4, cpf text);

CREATE FUNCTION financas.api_emailcontratonovo(p financas.tp_emailcontrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.emailcontrato), gen_random_uuid());
BEGIN
    IF coalesce(p.email, '') !~ '^[^@\s]+@[^@\s]+$' THEN RETURN ns.api_resultado_erro('E-mail inválido'); END IF;
    IF NOT EXISTS (SELECT 1 FROM financas.contratos WHERE contrato = p.contrato) THEN RETURN ns.api_resultado_erro('Contrato não encontrado.'); END IF;
    IF EXISTS (SELECT 1 FROM financas.emailscontratos WHERE contrato = p.contrato AND lower(email) = lower(p.email)) THEN
        RETURN ns.api_resultado_erro('O e-mail ' || p.email || ' já está cadastrado no contrato.');
    END IF;
    INSERT INTO financas.emailscontratos (emailcontrato, email, cpf, nome, contrato, responsavel, tipo_contato)
    VALUES (v_id, p.email, nullif(p.cpf, ''), p.nome, p.contrato, coalesce(p.responsavel, false), coalesce(p.tipo_contato, 0));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION financas.api_emailcontratoalterar(p financas.tp_emailcontrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF coalesce(p.email, '') !~ '^[^@\s]+@[^@\s]+$' THEN RETURN ns.api_resultado_erro('E-mail inválido'); END IF;
    UPDATE financas.emailscontratos SET email = p.email, cpf = nullif(p.cpf, ''), nome = p.nome, responsavel = coalesce(p.responsavel, false),
           tipo_contato = coalesce(p.tipo_contato, 0)
    WHERE emailcontrato = p.emailcontrato;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('E-mail do contrato não encontrado.'); END IF;
    RETURN ns.api_resultado_ok(p.emailcontrato::text);
END $$;

CREATE FUNCTION financas.api_emailcontratoexcluir(p financas.tp_emailcontrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM financas.emailscontratos WHERE emailcontrato = p.emailcontrato;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('E-mail do contrato não encontrado.'); END IF;
    RETURN ns.api_resultado_ok(p.emailcontrato::text);
END $$;

---------------------------------------------------------------------------------------------------
-- Shipping documents and their products. Making a shipment effective creates one contract item
-- per shipped product (its billing item and the price of the requested line); undoing it deletes
-- them while none is processed.

CREATE TYPE locacoes.tp_documentoenvio AS (documentoenvio uuid, contrato_id uuid, dataenvio timestamp, observacao text, nota_remessa text,
    conferente_cliente text, conferente_empresa text, motorista text, placa text, ajudante_empresa int4, ajudante_cliente int4,
    transportadora text, inicio_hora timestamp, termino_hora timestamp, uf text, municipio_id text, datacobranca timestamp, codigo int4);

CREATE FUNCTION locacoes.api_documentosenvionovo(p locacoes.tp_documentoenvio) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.documentoenvio), gen_random_uuid()); c financas.contratos;
BEGIN
    SELECT * INTO c FROM financas.contratos WHERE contrato = p.contrato_id;
    IF c.contrato IS NULL THEN RETURN ns.api_resultado_erro('Contrato não encontrado.'); END IF;
    IF c.cancelado THEN RETURN ns.api_resultado_erro('O contrato está finalizado.'); END IF;
    INSERT INTO locacoes.documentosenvio (documentoenvio, codigo, contrato_id, dataenvio, datacobranca, lastupdate, observacao, nota_remessa,
        conferente_cliente, conferente_empresa, motorista, placa, ajudante_empresa, ajudante_cliente, transportadora, inicio_hora, termino_hora,
        uf, municipio_id, envio_efetivado)
    VALUES (v_id, coalesce(nullif(p.codigo, 0), (SELECT coalesce(max(codigo), 0) + 1 FROM locacoes.documentosenvio WHERE contrato_id = p.contrato_id)),
        p.contrato_id, p.dataenvio, p.datacobranca, now(), p.observacao, p.nota_remessa, p.conferente_cliente, p.conferente_empresa, p.motorista,
        p.placa, coalesce(p.ajudante_empresa, 0), coalesce(p.ajudante_cliente, 0), p.transportadora, p.inicio_hora, p.termino_hora, p.uf,
        nullif(p.municipio_id, ''), false);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_documentosenvioalterar(p locacoes.tp_documentoenvio) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE locacoes.documentosenvio SET dataenvio = p.dataenvio, datacobranca = p.datacobranca, lastupdate = now(), observacao = p.observacao,
        nota_remessa = p.nota_remessa, conferente_cliente = p.conferente_cliente, conferente_empresa = p.conferente_empresa, motorista = p.motorista,
        placa = p.placa, ajudante_empresa = coalesce(p.ajudante_empresa, 0), ajudante_cliente = coalesce(p.ajudante_cliente, 0),
        transportadora = p.transportadora, inicio_hora = p.inicio_hora, termino_hora = p.termino_hora, uf = p.uf, municipio_id = nullif(p.municipio_id, '')
    WHERE documentoenvio = p.documentoenvio;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Documento de envio não encontrado.'); END IF;
    RETURN ns.api_resultado_ok(p.documentoenvio::text);
END $$;

CREATE FUNCTION locacoes.api_documentosenvioexcluir(p locacoes.tp_documentoenvio) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE d locacoes.documentosenvio;
BEGIN
    SELECT * INTO d FROM locacoes.documentosenvio WHERE documentoenvio = p.documentoenvio;
    IF d.documentoenvio IS NULL THEN RETURN ns.api_resultado_erro('Documento de envio não encontrado.'); END IF;
    IF d.envio_efetivado THEN RETURN ns.api_resultado_erro('Não é possível excluir um envio efetivado.'); END IF;
    DELETE FROM locacoes.enviosprodutos WHERE documentoenvio_id = d.documentoenvio;
    DELETE FROM locacoes.documentosenvio WHERE documentoenvio = d.documentoenvio;
    RETURN ns.api_resultado_ok(d.documentoenvio::text);
END $$;

CREATE TYPE locacoes.tp_envioproduto AS (envioproduto uuid, documentoenvio_id uuid, estoque_origem_id uuid, produto_id uuid, data_envio timestamp,
    quantidade float8, documentoitem_id uuid);

CREATE FUNCTION locacoes.envio_aberto(p_documentoenvio uuid) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN d.documentoenvio IS NULL THEN 'Documento de envio não encontrado.'
                WHEN d.envio_efetivado THEN 'O envio já foi efetivado.' END
    FROM (SELECT p_documentoenvio) x LEFT JOIN locacoes.documentosenvio d ON d.documentoenvio = p_documentoenvio
$$;

CREATE FUNCTION locacoes.api_enviosprodutosnovo(p locacoes.tp_envioproduto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.envioproduto), gen_random_uuid()); v_erro text := locacoes.envio_aberto(p.documentoenvio_id);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF coalesce(p.quantidade, 0) <= 0 THEN RETURN ns.api_resultado_erro('A quantidade é obrigatória'); END IF;
    INSERT INTO locacoes.enviosprodutos (envioproduto, documentoenvio_id, produto_id, quantidade, data_envio, estoque_origem_id, documentoitem_id)
    VALUES (v_id, p.documentoenvio_id, p.produto_id, p.quantidade, p.data_envio, p.estoque_origem_id, p.documentoitem_id);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_enviosprodutosalterar(p locacoes.tp_envioproduto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := locacoes.envio_aberto(p.documentoenvio_id);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF coalesce(p.quantidade, 0) <= 0 THEN RETURN ns.api_resultado_erro('A quantidade é obrigatória'); END IF;
    UPDATE locacoes.enviosprodutos SET produto_id = p.produto_id, quantidade = p.quantidade, data_envio = p.data_envio,
           estoque_origem_id = p.estoque_origem_id, documentoitem_id = p.documentoitem_id
    WHERE envioproduto = p.envioproduto;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Produto enviado não encontrado.'); END IF;
    RETURN ns.api_resultado_ok(p.envioproduto::text);
END $$;

CREATE FUNCTION locacoes.api_enviosprodutosexcluir(p locacoes.tp_envioproduto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_doc uuid;
BEGIN
    SELECT documentoenvio_id INTO v_doc FROM locacoes.enviosprodutos WHERE envioproduto = p.envioproduto;
    IF v_doc IS NULL THEN RETURN ns.api_resultado_erro('Produto enviado não encontrado.'); END IF;
    IF locacoes.envio_aberto(v_doc) IS NOT NULL THEN RETURN ns.api_resultado_erro(locacoes.envio_aberto(v_doc)); END IF;
    DELETE FROM locacoes.enviosprodutos WHERE envioproduto = p.envioproduto;
    RETURN ns.api_resultado_ok(p.envioproduto::text);
END $$;

CREATE TYPE locacoes.tp_envio_por_categoria AS (documentoenvio uuid, usuario uuid);

CREATE FUNCTION locacoes.api_efetiva_envio_por_categoria(p locacoes.tp_envio_por_categoria) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE d locacoes.documentosenvio; v_sem_item text;
BEGIN
    SELECT * INTO d FROM locacoes.documentosenvio WHERE documentoenvio = p.documentoenvio;
    IF d.documentoenvio IS NULL THEN RETURN ns.api_resultado_erro('Documento de envio não encontrado.'); END IF;
    IF d.envio_efetivado THEN RETURN ns.api_resultado_erro('O envio já foi efetivado.'); END IF;
    IF NOT EXISTS (SELECT 1 FROM locacoes.enviosprodutos WHERE documentoenvio_id = d.documentoenvio) THEN
        RETURN ns.api_resultado_erro('O documento de envio não possui produtos.');
    END IF;
    SELECT string_agg(pr.codigo, ', ') INTO v_sem_item FROM locacoes.enviosprodutos ep JOIN estoque.produtos pr ON pr.produto = ep.produto_id
    WHERE ep.documentoenvio_id = d.documentoenvio AND NOT EXISTS (SELECT 1 FROM servicos.servicos sv WHERE sv.produto = ep.produto_id);
    IF v_sem_item IS NOT NULL THEN RETURN ns.api_resultado_erro('Produto sem item de faturamento: ' || v_sem_item); END IF;
    INSERT INTO financas.itenscontratos (contrato, codigo, quantidade, lastupdate, observacao, servico, id_item_faturamento, valor, cancelado,
                                         recorrente, processado, envioproduto)
    SELECT d.contrato_id, pr.codigo, ep.quantidade, now(), 'Envio ' || lpad(d.codigo::text, 4, '0'),
           (SELECT sv.id FROM servicos.servicos sv WHERE sv.produto = ep.produto_id ORDER BY sv.servico LIMIT 1), npic.propostaitemcontrato,
           coalesce(npic.item_valorunitario, 0) * ep.quantidade, false, true, false, ep.envioproduto
    FROM locacoes.enviosprodutos ep
    JOIN estoque.produtos pr ON pr.produto = ep.produto_id
    LEFT JOIN LATERAL (SELECT * FROM crm.negociospropostasitenscontratos x WHERE x.id_documento_item = ep.documentoitem_id LIMIT 1) npic ON true
    WHERE ep.documentoenvio_id = d.documentoenvio;
    UPDATE locacoes.documentosenvio SET envio_efetivado = true, lastupdate = now() WHERE documentoenvio = d.documentoenvio;
    RETURN ns.api_resultado_ok(d.documentoenvio::text);
END $$;

CREATE FUNCTION locacoes.api_desfaz_envio_por_categoria(p locacoes.tp_envio_por_categoria) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE d locacoes.documentosenvio;
BEGIN
    SELECT * INTO d FROM locacoes.documentosenvio WHERE documentoenvio = p.documentoenvio;
    IF d.documentoenvio IS NULL THEN RETURN ns.api_resultado_erro('Documento de envio não encontrado.'); END IF;
    IF NOT d.envio_efetivado THEN RETURN ns.api_resultado_erro('O envio não está efetivado.'); END IF;
    IF EXISTS (SELECT 1 FROM financas.itenscontratos ic JOIN locacoes.enviosprodutos ep ON ep.envioproduto = ic.envioproduto
               WHERE ep.documentoenvio_id = d.documentoenvio AND coalesce(ic.processado, false)) THEN
        RETURN ns.api_resultado_erro('Os itens de contrato deste envio já foram processados.');
    END IF;
    DELETE FROM financas.itenscontratos ic USING locacoes.enviosprodutos ep
    WHERE ep.envioproduto = ic.envioproduto AND ep.documentoenvio_id = d.documentoenvio;
    UPDATE locacoes.documentosenvio SET envio_efetivado = false, lastupdate = now() WHERE documentoenvio = d.documentoenvio;
    RETURN ns.api_resultado_ok(d.documentoenvio::text);
END $$;

---------------------------------------------------------------------------------------------------
-- Return documents and their products. Making a return effective closes it; products returned
-- useless, with parts exchanged or transformed leave it pending until treated.

CREATE TYPE locacoes.tp_documentoretorno AS (documentoretorno uuid, contrato_id uuid, dataretorno timestamp, observacao text, nota_retorno text,
    conferente_empresa text, conferente_cliente text, motorista text, placa text, ajudante_empresa int4, ajudante_cliente int4,
    transportadora text, inicio_hora timestamp, termino_hora timestamp, uf text, municipio_id text, codigo int4, datafimcobranca timestamp);

CREATE FUNCTION locacoes.api_documentoretorno_novo(p locacoes.tp_documentoretorno) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.documentoretorno), gen_random_uuid());
BEGIN
    IF NOT EXISTS (SELECT 1 FROM financas.contratos WHERE contrato = p.contrato_id) THEN RETURN ns.api_resultado_erro('Contrato não encontrado.'); END IF;
    IF p.dataretorno IS NULL THEN RETURN ns.api_resultado_erro('A data de retorno é obrigatória'); END IF;
    INSERT INTO locacoes.documentosretorno (documentoretorno, codigo, contrato_id, dataretorno, datafimcobranca, lastupdate, observacao, pendencia,
        nota_retorno, conferente_empresa, conferente_cliente, motorista, placa, ajudante_empresa, ajudante_cliente, transportadora, inicio_hora,
        termino_hora, uf, municipio_id, efetivado)
    VALUES (v_id, coalesce(nullif(p.codigo, 0), (SELECT coalesce(max(codigo), 0) + 1 FROM locacoes.documentosretorno WHERE contrato_id = p.contrato_id)),
        p.contrato_id, p.dataretorno, p.datafimcobranca, now(), p.observacao, false, p.nota_retorno, p.conferente_empresa, p.conferente_cliente,
        p.motorista, p.placa, coalesce(p.ajudante_empresa, 0), coalesce(p.ajudante_cliente, 0), p.transportadora, p.inicio_hora, p.termino_hora,
        p.uf, nullif(p.municipio_id, ''), false);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_documentoretorno_alterar(p locacoes.tp_documentoretorno) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE locacoes.documentosretorno SET dataretorno = p.dataretorno, datafimcobranca = p.datafimcobranca, lastupdate = now(),
        observacao = p.observacao, nota_retorno = p.nota_retorno, conferente_empresa = p.conferente_empresa, conferente_cliente = p.conferente_cliente,
        motorista = p.motorista, placa = p.placa, ajudante_empresa = coalesce(p.ajudante_empresa, 0), ajudante_cliente = coalesce(p.ajudante_cliente, 0),
        transportadora = p.transportadora, inicio_hora = p.inicio_hora, termino_hora = p.termino_hora, uf = p.uf, municipio_id = nullif(p.municipio_id, '')
    WHERE documentoretorno = p.documentoretorno;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Documento de retorno não encontrado.'); END IF;
    RETURN ns.api_resultado_ok(p.documentoretorno::text);
END $$;

CREATE FUNCTION locacoes.api_documentoretorno_excluir(p locacoes.tp_documentoretorno) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE d locacoes.documentosretorno;
BEGIN
    SELECT * INTO d FROM locacoes.documentosretorno WHERE documentoretorno = p.documentoretorno;
    IF d.documentoretorno IS NULL THEN RETURN ns.api_resultado_erro('Documento de retorno não encontrado.'); END IF;
    IF d.efetivado THEN RETURN ns.api_resultado_erro('Não é possível excluir um retorno efetivado.'); END IF;
    DELETE FROM locacoes.retornoprodutotrocapeca WHERE retornoproduto_id IN (SELECT retornoproduto FROM locacoes.retornoproduto WHERE documentoretorno_id = d.documentoretorno);
    DELETE FROM locacoes.compensacaopecassemelhantes WHERE documentoretorno_id = d.documentoretorno;
    DELETE FROM locacoes.retornoproduto WHERE documentoretorno_id = d.documentoretorno;
    DELETE FROM locacoes.documentosretorno WHERE documentoretorno = d.documentoretorno;
    RETURN ns.api_resultado_ok(d.documentoretorno::text);
END $$;

CREATE TYPE locacoes.tp_retorno AS (documentoretorno uuid, usuario uuid);

CREATE FUNCTION locacoes.api_efetiva_retorno(p locacoes.tp_retorno) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE d locacoes.documentosretorno;
BEGIN
    SELECT * INTO d FROM locacoes.documentosretorno WHERE documentoretorno = p.documentoretorno;
    IF d.documentoretorno IS NULL THEN RETURN ns.api_resultado_erro('Documento de retorno não encontrado.'); END IF;
    IF d.efetivado THEN RETURN ns.api_resultado_erro('O retorno já foi efetivado.'); END IF;
    IF NOT EXISTS (SELECT 1 FROM locacoes.retornoproduto WHERE documentoretorno_id = d.documentoretorno) THEN
        RETURN ns.api_resultado_erro('O documento de retorno não possui produtos.');
    END IF;
    UPDATE locacoes.documentosretorno SET efetivado = true, lastupdate = now(),
        pendencia = EXISTS (SELECT 1 FROM locacoes.retornoproduto rp WHERE rp.documentoretorno_id = d.documentoretorno
                            AND (rp.inutilizado OR rp.troca_peca OR rp.transformacao))
    WHERE documentoretorno = d.documentoretorno;
    RETURN ns.api_resultado_ok(d.documentoretorno::text);
END $$;

CREATE FUNCTION locacoes.api_desfaz_retorno(p locacoes.tp_retorno) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE d locacoes.documentosretorno;
BEGIN
    SELECT * INTO d FROM locacoes.documentosretorno WHERE documentoretorno = p.documentoretorno;
    IF d.documentoretorno IS NULL THEN RETURN ns.api_resultado_erro('Documento de retorno não encontrado.'); END IF;
    IF NOT d.efetivado THEN RETURN ns.api_resultado_erro('O retorno não está efetivado.'); END IF;
    IF EXISTS (SELECT 1 FROM locacoes.indenizacaoretorno ir JOIN locacoes.retornoproduto rp ON rp.retornoproduto = ir.retornoproduto_id
               WHERE rp.documentoretorno_id = d.documentoretorno) THEN
        RETURN ns.api_resultado_erro('Desfaça o tratamento das pendências antes de desfazer o retorno.');
    END IF;
    UPDATE locacoes.documentosretorno SET efetivado = false, pendencia = false, lastupdate = now() WHERE documentoretorno = d.documentoretorno;
    RETURN ns.api_resultado_ok(d.documentoretorno::text);
END $$;

CREATE TYPE locacoes.tp_retorno_produto AS (retornoproduto uuid, documentoretorno_id uuid, produto_id uuid, dataretorno timestamp, quantidade float8,
    inutilizado bool, troca_peca bool, transformacao bool, qtd_perda float8, cobra_manutencao bool, documentoitem_id uuid, estoque_destino_id uuid,
    usuario_id uuid, motivodano_id uuid);

CREATE FUNCTION locacoes.retorno_aberto(p_documentoretorno uuid) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN d.documentoretorno IS NULL THEN 'Documento de retorno não encontrado.'
                WHEN d.efetivado THEN 'O retorno já foi efetivado.' END
    FROM (SELECT p_documentoretorno) x LEFT JOIN locacoes.documentosretorno d ON d.documentoretorno = p_documentoretorno
$$;

CREATE FUNCTION locacoes.retorno_produto_invalido(p locacoes.tp_retorno_produto) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT coalesce(locacoes.retorno_aberto(p.documentoretorno_id),
                    CASE WHEN coalesce(p.quantidade, 0) <= 0 THEN 'A Quantidade é obigatória'
                         WHEN coalesce(p.qtd_perda, 0) > p.quantidade THEN 'A quantidade perdida não pode ser maior que a quantidade retornada.' END)
$$;

CREATE FUNCTION locacoes.api_retorno_produto_novo(p locacoes.tp_retorno_produto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.retornoproduto), gen_random_uuid()); v_erro text := locacoes.retorno_produto_invalido(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO locacoes.retornoproduto (retornoproduto, documentoretorno_id, produto_id, quantidade, dataretorno, inutilizado, troca_peca,
        transformacao, qtd_perda, cobra_manutencao, documentoitem_id, motivodano_id, estoque_destino_id)
    VALUES (v_id, p.documentoretorno_id, p.produto_id, p.quantidade, p.dataretorno, coalesce(p.inutilizado, false), coalesce(p.troca_peca, false),
        coalesce(p.transformacao, false), coalesce(p.qtd_perda, 0), coalesce(p.cobra_manutencao, false), p.documentoitem_id,
        ns.id_informado(p.motivodano_id), p.estoque_destino_id);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_retorno_produto_alterar(p locacoes.tp_retorno_produto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := locacoes.retorno_produto_invalido(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE locacoes.retornoproduto SET produto_id = p.produto_id, quantidade = p.quantidade, dataretorno = p.dataretorno,
        qtd_perda = coalesce(p.qtd_perda, 0), cobra_manutencao = coalesce(p.cobra_manutencao, false), documentoitem_id = p.documentoitem_id,
        motivodano_id = ns.id_informado(p.motivodano_id), estoque_destino_id = p.estoque_destino_id
    WHERE retornoproduto = p.retornoproduto;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Produto retornado não encontrado.'); END IF;
    RETURN ns.api_resultado_ok(p.retornoproduto::text);
END $$;

CREATE FUNCTION locacoes.api_retorno_produto_excluir(p locacoes.tp_retorno_produto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := locacoes.retorno_aberto(p.documentoretorno_id);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    DELETE FROM locacoes.retornoprodutotrocapeca WHERE retornoproduto_id = p.retornoproduto;
    DELETE FROM locacoes.retornoproduto WHERE retornoproduto = p.retornoproduto;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Produto retornado não encontrado.'); END IF;
    RETURN ns.api_resultado_ok(p.retornoproduto::text);
END $$;

-- Parts exchanged in a returned product.
CREATE TYPE locacoes.tp_retorno_produto_troca_peca AS (retornoprodutotrocapeca uuid, retornoproduto_id uuid, produto_id uuid, componente_id uuid,
    quantidade int4);

CREATE FUNCTION locacoes.api_retorno_produto_troca_peca_novo(p locacoes.tp_retorno_produto_troca_peca) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.retornoprodutotrocapeca), gen_random_uuid());
BEGIN
    IF coalesce(p.quantidade, 0) <= 0 THEN RETURN ns.api_resultado_erro('A Quantidade é obrigatória'); END IF;
    IF NOT EXISTS (SELECT 1 FROM locacoes.retornoproduto WHERE retornoproduto = p.retornoproduto_id) THEN
        RETURN ns.api_resultado_erro('Produto retornado não encontrado.');
    END IF;
    INSERT INTO locacoes.retornoprodutotrocapeca (retornoprodutotrocapeca, retornoproduto_id, produto_id, componente_id, quantidade)
    VALUES (v_id, p.retornoproduto_id, p.produto_id, p.componente_id, p.quantidade);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_retorno_produto_troca_peca_altera(p locacoes.tp_retorno_produto_troca_peca) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF coalesce(p.quantidade, 0) <= 0 THEN RETURN ns.api_resultado_erro('A Quantidade é obrigatória'); END IF;
    UPDATE locacoes.retornoprodutotrocapeca SET componente_id = p.componente_id, quantidade = p.quantidade
    WHERE retornoprodutotrocapeca = p.retornoprodutotrocapeca;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Troca de peça não encontrada.'); END IF;
    RETURN ns.api_resultado_ok(p.retornoprodutotrocapeca::text);
END $$;

CREATE FUNCTION locacoes.api_retorno_produto_troca_peca_exclui(p locacoes.tp_retorno_produto_troca_peca) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.retornoprodutotrocapeca WHERE retornoprodutotrocapeca = p.retornoprodutotrocapeca;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Troca de peça não encontrada.'); END IF;
    RETURN ns.api_resultado_ok(p.retornoprodutotrocapeca::text);
END $$;

-- Similar parts that compensate lost ones in a return.
CREATE TYPE locacoes.tp_compensacao AS (compensacaopeca uuid, produtocompensado uuid, produtocompensador uuid, documentoretorno_id uuid, quantidade float8);

CREATE FUNCTION locacoes.api_compensacaonovo(p locacoes.tp_compensacao) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.compensacaopeca), gen_random_uuid());
BEGIN
    IF coalesce(p.quantidade, 0) <= 0 THEN RETURN ns.api_resultado_erro('A quantidade deve ser maior que zero.'); END IF;
    IF p.produtocompensado = p.produtocompensador THEN RETURN ns.api_resultado_erro('O produto compensador deve ser outro produto.'); END IF;
    INSERT INTO locacoes.compensacaopecassemelhantes (compensacaopeca, produtocompensado, produtocompensador, documentoretorno_id, quantidade)
    VALUES (v_id, p.produtocompensado, p.produtocompensador, p.documentoretorno_id, p.quantidade);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_compensacaoexcluir(p locacoes.tp_compensacao) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.compensacaopecassemelhantes WHERE compensacaopeca = p.compensacaopeca;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Compensação não encontrada.'); END IF;
    RETURN ns.api_resultado_ok(p.compensacaopeca::text);
END $$;

-- Undoes the treatment of one kind of pending (INUT useless, TROCA parts exchanged, TRANSF
-- transformed) of a return: its indemnities go and the return is pending again.
CREATE TYPE locacoes.tp_desfaz_tratamento_pendencia AS (documentoretorno_id uuid, tipo text);
CREATE FUNCTION locacoes.api_desfaz_tratamento_pendencia(p locacoes.tp_desfaz_tratamento_pendencia) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF p.tipo NOT IN ('INUT', 'TROCA', 'TRANSF') THEN RETURN ns.api_resultado_erro('Tipo de pendência inválido: ' || coalesce(p.tipo, '')); END IF;
    DELETE FROM locacoes.indenizacaoretorno ir USING locacoes.retornoproduto rp
    WHERE rp.retornoproduto = ir.retornoproduto_id AND rp.documentoretorno_id = p.documentoretorno_id
      AND CASE p.tipo WHEN 'INUT' THEN rp.inutilizado WHEN 'TROCA' THEN rp.troca_peca ELSE rp.transformacao END;
    UPDATE locacoes.documentosretorno SET pendencia = true, lastupdate = now()
    WHERE documentoretorno = p.documentoretorno_id
      AND EXISTS (SELECT 1 FROM locacoes.retornoproduto rp WHERE rp.documentoretorno_id = p.documentoretorno_id
                  AND (rp.inutilizado OR rp.troca_peca OR rp.transformacao)
                  AND NOT EXISTS (SELECT 1 FROM locacoes.indenizacaoretorno ir WHERE ir.retornoproduto_id = rp.retornoproduto));
    RETURN ns.api_resultado_ok(p.documentoretorno_id::text);
END $$;

-- Quantity of a product in another unit. Units have no conversion factors here: the quantity is
-- the same.
CREATE FUNCTION estoque.converter_unidade(p_produto uuid, p_quantidade numeric, p_unidade_origem uuid, p_unidade_destino uuid) RETURNS numeric
LANGUAGE sql STABLE AS $$ SELECT p_quantidade $$;

---------------------------------------------------------------------------------------------------
-- Early returns: the treatment of the pickup (fee charged or released).

CREATE TYPE locacoes.tp_devolucoesantecipadanovo AS (id uuid, tratamento int4, valor float8, comentario text, created_by text, created_at timestamp,
    id_ordemservico_retirada uuid);
CREATE TYPE locacoes.tp_devolucoesantecipadasalterar AS (id uuid, tratamento int4, valor float8, data_pagamento timestamp, comentario text,
    updated_by text, updated_at timestamp);

CREATE FUNCTION locacoes.tratamento_invalido(p_tratamento int4, p_valor float8, p_comentario text) RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE WHEN p_tratamento IS NULL THEN 'O tratamento é obrigatório.'
                WHEN p_tratamento NOT IN (0, 200) THEN 'Tratamento inválido.'
                WHEN p_tratamento = 200 AND coalesce(p_valor, 0) <= 0 THEN 'O valor da taxa deve ser maior que zero.'
                WHEN p_tratamento = 0 AND coalesce(trim(p_comentario), '') = '' THEN 'O comentário é obrigatório quando há liberação da taxa.' END
$$;

CREATE FUNCTION locacoes.api_devolucoesantecipadanovo(p locacoes.tp_devolucoesantecipadanovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.id), gen_random_uuid());
        v_erro text := locacoes.tratamento_invalido(p.tratamento, p.valor, p.comentario);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF NOT EXISTS (SELECT 1 FROM servicos.ordensservicos WHERE ordemservico = p.id_ordemservico_retirada) THEN
        RETURN ns.api_resultado_erro('Ordem de serviço de retirada não encontrada.');
    END IF;
    IF EXISTS (SELECT 1 FROM locacoes.devolucoes_antecipadas WHERE id_ordemservico_retirada = p.id_ordemservico_retirada) THEN
        RETURN ns.api_resultado_erro('A devolução antecipada desta ordem de serviço já foi tratada.');
    END IF;
    INSERT INTO locacoes.devolucoes_antecipadas (id, id_ordemservico_retirada, tratamento, valor, comentario, created_by, created_at)
    VALUES (v_id, p.id_ordemservico_retirada, p.tratamento, CASE WHEN p.tratamento = 200 THEN p.valor ELSE 0 END, p.comentario, p.created_by,
            coalesce(p.created_at, now()));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_devolucoesantecipadasalterar(p locacoes.tp_devolucoesantecipadasalterar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := locacoes.tratamento_invalido(p.tratamento, p.valor, p.comentario);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE locacoes.devolucoes_antecipadas SET tratamento = p.tratamento, valor = CASE WHEN p.tratamento = 200 THEN p.valor ELSE 0 END,
        data_pagamento = p.data_pagamento, comentario = p.comentario, updated_by = p.updated_by, updated_at = coalesce(p.updated_at, now())
    WHERE id = p.id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Devolução antecipada não encontrada.'); END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;
