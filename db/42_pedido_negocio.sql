-- Orders (Pedido, Nova Entrega, Encerramento): the order (crm.negocios) and its proposal
-- (crm.negociospropostas) with addresses, lines, billing lines, assets, payment conditions,
-- project stages, instalments, e-mails, versions, image and file; processing into a contract with
-- its delivery service order, unprocessing and cancelling; the closing of a contract (Encerramento)
-- and its pickup documents; the views the order screens read.

ALTER TABLE crm.negocios ADD COLUMN IF NOT EXISTS motivocancelamento uuid;
ALTER TABLE crm.negociospropostas_objetosservicos
    ADD COLUMN IF NOT EXISTS lastupdate timestamp NOT NULL DEFAULT now(),
    ADD COLUMN IF NOT EXISTS id_endereco_retirada uuid,
    ADD COLUMN IF NOT EXISTS endereco_confirmado bool NOT NULL DEFAULT false,
    ADD COLUMN IF NOT EXISTS complementado bool NOT NULL DEFAULT false;
-- The proposal line a contract item comes from; the quantity is numeric, as the closing form
-- (EncerramentoFromOriginal) reads it.
ALTER TABLE financas.itenscontratos ADD COLUMN IF NOT EXISTS documentoitem uuid,
    ALTER COLUMN quantidade TYPE numeric;

-- Service order categories a processed order and a closing need: delivery (tipo 0) and pickup (1).
INSERT INTO servicos.ordensservicos_categorias (descricao, tipo)
SELECT d, t FROM (VALUES ('Entrega', 0), ('Retirada', 1)) v(d, t)
WHERE NOT EXISTS (SELECT 1 FROM servicos.ordensservicos_categorias WHERE tipo = v.t);

-- The account a contract is kept in: one per establishment that has none.
INSERT INTO financas.contas (codigo, nome, estabelecimento)
SELECT '001', 'Conta padrão', e.estabelecimento FROM ns.estabelecimentos e
WHERE NOT EXISTS (SELECT 1 FROM financas.contas c WHERE c.estabelecimento = e.estabelecimento);

-- Sellers: the natural persons of the category coded VENDEDOR.
CREATE OR REPLACE VIEW locacoes.vw_vendedores AS
    SELECT pf.pessoafisica AS id, pf.codigo, pf.nome
    FROM ns.pessoasfisicas pf
    JOIN ns.categoriaspessoasfisicas c ON c.categoriapessoafisica = pf.categoriapessoafisica
    WHERE upper(c.codigo) = 'VENDEDOR';

-- An offer belongs to the business group of an establishment when it is in an offer set of an
-- establishment of that group. Returns the offer, or null.
CREATE FUNCTION ns.api_locate_servicocatalogo(p_oferta text, p_estabelecimento text) RETURNS uuid
LANGUAGE sql STABLE AS $$
    SELECT cc.registro FROM ns.conjuntosservicosdecatalogos cc
    JOIN ns.estabelecimentosconjuntos ec ON ec.conjunto = cc.conjunto
    JOIN ns.estabelecimentos est ON est.estabelecimento = ec.estabelecimento
    JOIN ns.empresas emp ON emp.empresa = est.empresa
    WHERE cc.registro = p_oferta::uuid
      AND emp.grupoempresarial = (SELECT e2.grupoempresarial FROM ns.estabelecimentos s2 JOIN ns.empresas e2 ON e2.empresa = s2.empresa
                                  WHERE s2.estabelecimento = p_estabelecimento::uuid)
    LIMIT 1
$$;

-- State of a business type of the given kind (0 sequence, 1 cancellation, 2 closing), the first
-- by order.
CREATE FUNCTION crm.estado_do_negocio(p_areanegocio uuid, p_tipo int4) RETURNS uuid
LANGUAGE sql STABLE AS $$
    SELECT negociooperacaoestado FROM crm.negociosoperacoesestados
    WHERE negociooperacao = p_areanegocio AND tipo = p_tipo ORDER BY ordem, nome LIMIT 1
$$;

-- Saves the delivery (1), billing (2) or pickup (3) address of a proposal when it was filled in:
-- the address sent by id, else the proposal's address of that kind, else a new one.
CREATE FUNCTION crm.proposta_salva_endereco(p ns.tp_api_endereco_v2, p_proposta uuid, p_tipo int4) RETURNS uuid
LANGUAGE plpgsql AS $$
DECLARE v_id uuid;
BEGIN
    IF p IS NULL OR coalesce(p.logradouro, p.cep, p.municipio, p.bairro, p.numero) IS NULL THEN RETURN NULL; END IF;
    SELECT endereco INTO v_id FROM ns.enderecos WHERE endereco = ns.id_informado(p.id);
    IF v_id IS NULL THEN
        SELECT endereco INTO v_id FROM ns.enderecos WHERE id_proposta = p_proposta AND tipoendereco = p_tipo LIMIT 1;
    END IF;
    IF v_id IS NULL THEN
        v_id := coalesce(ns.id_informado(p.id), gen_random_uuid());
        INSERT INTO ns.enderecos (endereco) VALUES (v_id);
    END IF;
    UPDATE ns.enderecos SET id_proposta = p_proposta, tipoendereco = p_tipo, tipologradouro = p.tipologradouro, logradouro = p.logradouro,
        numero = p.numero, complemento = p.complemento, cep = p.cep, bairro = p.bairro, uf = p.uf, pais = p.pais, ibge = p.municipio,
        cidade = coalesce(p.cidade, (SELECT nome FROM ns.municipios WHERE ibge = p.municipio)), referencia = p.referencia, enderecopadrao = 0
    WHERE endereco = v_id;
    RETURN v_id;
END $$;

-- NegocioNovoAPI: the order, numbered when it comes without a number, in the first sequence
-- state of its business type, with its proposal (numbered as the order) and addresses.
-- Mensagem is the order's id.
CREATE TYPE crm.tp_api_negocionovo AS (documento uuid, id_operacao uuid, numero text, dataemissao timestamp, datadonegocio timestamp,
    tipodepedido int4, id_objetoservico uuid, objetoservico_codigo text, objetoservico_nome text, id_estabelecimento uuid, id_cliente uuid,
    id_contato uuid, id_codigodepromocao uuid, id_midiadeorigem uuid, id_contrato uuid, sinal_aplicado bool, estadofunil uuid,
    estadoprocessamento int4, cliente_codigo text, cliente_companhia text, cliente_qualificacao int4, cliente_documento text, cliente_email text,
    cliente_site text, cliente_captador text, cliente_segmentodeatuacao text, cliente_receitaanual numeric, cliente_totalfuncionarios int4,
    valordonegocio numeric, percentualdonegocio numeric, descricao text, uf text, sinalquitado bool, saldo_titulos_quitados numeric,
    id_tabela_de_preco uuid, usuariocriador uuid, enderecoentrega ns.tp_api_endereco_v2, enderecocobranca ns.tp_api_endereco_v2,
    pessoafisica uuid, periodoentrega int4, observacaodeentrega text, datadeentrega timestamp, valordeentrega numeric,
    id_tabela_preco_de_entrega uuid, processa_primeira_renovacao bool, processa_primeira_locacao bool, datavencimento timestamp,
    formapagamentoprimeiralocacao uuid, created_by text, created_at timestamp, os_virtual bool, vendedor_id uuid, data_validade timestamp,
    comissao_vendedor float8, desconto_total float8, complemento text, imprimir_produtos bool, projeto_id uuid, aditivo bool,
    numero_contrato text, historico bool, id_tabeladepecocategoria uuid, autorizacao_pendente bool, prazo_minimo_devolucao timestamp,
    gerar_titulo_periodo bool, itens_variaveis bool, rascunho bool, modalidadedepagamento_texto text, estabelecimentosolicitante uuid,
    tiponegociopedido int4, diainicioreferencia int4, modelocontrato uuid, freteunitario bool, prazo_locacao int4, nome_obra text);

CREATE TYPE crm.tp_api_negocioalterar AS (documento uuid, id_operacao uuid, numero text, dataemissao timestamp, datadonegocio timestamp,
    tipodepedido int4, id_objetoservico uuid, objetoservico_codigo text, objetoservico_nome text, id_estabelecimento uuid, id_cliente uuid,
    id_contato uuid, id_codigodepromocao uuid, id_midiadeorigem uuid, id_contrato uuid, sinal_aplicado bool, estadofunil uuid,
    estadoprocessamento int4, cliente_codigo text, cliente_companhia text, cliente_qualificacao int4, cliente_documento text, cliente_email text,
    cliente_site text, cliente_captador text, cliente_segmentodeatuacao text, cliente_receitaanual numeric, cliente_totalfuncionarios int4,
    valordonegocio numeric, percentualdonegocio numeric, descricao text, uf text, sinalquitado bool, saldo_titulos_quitados numeric,
    id_tabela_de_preco uuid, enderecoentrega ns.tp_api_endereco_v2, enderecocobranca ns.tp_api_endereco_v2, pessoafisica uuid,
    periodoentrega int4, observacaodeentrega text, datadeentrega timestamp, valordeentrega numeric, id_tabela_preco_de_entrega uuid,
    processa_primeira_renovacao bool, processa_primeira_locacao bool, datavencimento timestamp, formapagamentoprimeiralocacao uuid,
    updated_by text, updated_at timestamp, os_virtual bool, vendedor_id uuid, data_validade timestamp, comissao_vendedor float8,
    desconto_total float8, complemento text, imprimir_produtos bool, projeto_id uuid, aditivo bool, numero_contrato text,
    id_tabeladepecocategoria uuid, autorizacao_pendente bool, prazo_minimo_devolucao timestamp, gerar_titulo_periodo bool,
    itens_variaveis bool, rascunho bool, modalidadedepagamento_texto text, estabelecimentosolicitante uuid, tiponegociopedido int4,
    diainicioreferencia int4, modelocontrato uuid, prazo_locacao int4, nome_obra text);

CREATE TYPE crm.tp_api_negocioexcluir AS (documento uuid);

CREATE FUNCTION crm.api_negocionovo(p crm.tp_api_negocionovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.documento), gen_random_uuid());
        v_numero text := coalesce(p.numero, crm.proximo_numero(ARRAY(SELECT numero FROM crm.negocios)));
        v_proposta uuid := gen_random_uuid();
BEGIN
    IF ns.id_informado(p.id_estabelecimento) IS NULL THEN RETURN ns.api_resultado_erro('O Estabelecimento é obrigatório'); END IF;
    IF ns.id_informado(p.id_operacao) IS NULL THEN RETURN ns.api_resultado_erro('O Tipo de Negócio é obrigatório'); END IF;
    INSERT INTO crm.negocios (documento, id_operacao, id_contrato, numero, descricao, dataemissao, datadonegocio, id_estabelecimento, id_cliente,
        id_tabela_de_preco, id_tabeladepecocategoria, estadofunil, valordonegocio, percentualdonegocio, pessoafisica, periodoentrega_retirada,
        observacaodeentrega, datadeentrega_retirada, valordeentrega, processa_primeira_renovacao, id_tabela_preco_de_entrega, tiponegocio,
        processa_primeira_locacao, datavencimento, formapagamentoprimeiralocacao, modelocontrato, lastupdate, os_virtual, vendedor_id,
        data_validade, comissao_vendedor, desconto_total, complemento, imprimir_produtos, projeto_id, aditivo, historico, numero_contrato,
        autorizacao_pendente, prazo_minimo_devolucao, gerar_titulo_periodo, itens_variaveis, rascunho, modalidadedepagamento_texto,
        estabelecimentosolicitante, tiponegociopedido, diainicioreferencia, freteunitario, prazo_locacao, nome_obra, created_by, created_at)
    VALUES (v_id, p.id_operacao, ns.id_informado(p.id_contrato), v_numero, p.descricao, coalesce(ns.data_informada(p.dataemissao), now()),
        coalesce(ns.data_informada(p.datadonegocio), now()), p.id_estabelecimento, ns.id_informado(p.id_cliente),
        ns.id_informado(p.id_tabela_de_preco), ns.id_informado(p.id_tabeladepecocategoria),
        coalesce(ns.id_informado(p.estadofunil), crm.estado_do_negocio(p.id_operacao, 0)), coalesce(p.valordonegocio, 0),
        coalesce(p.percentualdonegocio, 0), ns.id_informado(p.pessoafisica), coalesce(p.periodoentrega, 0), p.observacaodeentrega,
        coalesce(ns.data_informada(p.datadeentrega), now()), coalesce(p.valordeentrega, 0), coalesce(p.processa_primeira_renovacao, false),
        ns.id_informado(p.id_tabela_preco_de_entrega), 0, coalesce(p.processa_primeira_locacao, false), ns.data_informada(p.datavencimento),
        ns.id_informado(p.formapagamentoprimeiralocacao), ns.id_informado(p.modelocontrato), now(), coalesce(p.os_virtual, false),
        ns.id_informado(p.vendedor_id), ns.data_informada(p.data_validade), p.comissao_vendedor, p.desconto_total, p.complemento,
        p.imprimir_produtos, ns.id_informado(p.projeto_id), coalesce(p.aditivo, false), coalesce(p.historico, false), p.numero_contrato,
        p.autorizacao_pendente, ns.data_informada(p.prazo_minimo_devolucao), p.gerar_titulo_periodo, coalesce(p.itens_variaveis, false),
        coalesce(p.rascunho, false), p.modalidadedepagamento_texto, ns.id_informado(p.estabelecimentosolicitante), p.tiponegociopedido,
        p.diainicioreferencia, p.freteunitario, p.prazo_locacao, p.nome_obra, p.created_by, coalesce(p.created_at, now()));
    INSERT INTO crm.negociospropostas (propostaopcao, documento, id_cliente, datacriacao, datadevalidade, numero, usuariocriador, status, descricao)
    VALUES (v_proposta, v_id, ns.id_informado(p.id_cliente), now(), coalesce(ns.data_informada(p.data_validade), now() + interval '30 days'),
        v_numero, p.usuariocriador, 0, p.descricao);
    PERFORM crm.proposta_salva_endereco(p.enderecoentrega, v_proposta, 1);
    PERFORM crm.proposta_salva_endereco(p.enderecocobranca, v_proposta, 2);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_negocioalterar(p crm.tp_api_negocioalterar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_proposta uuid;
BEGIN
    UPDATE crm.negocios SET id_operacao = p.id_operacao, id_contrato = coalesce(ns.id_informado(p.id_contrato), id_contrato),
        numero = coalesce(p.numero, numero), descricao = p.descricao, dataemissao = coalesce(ns.data_informada(p.dataemissao), dataemissao),
        datadonegocio = coalesce(ns.data_informada(p.datadonegocio), datadonegocio), id_estabelecimento = p.id_estabelecimento,
        id_cliente = ns.id_informado(p.id_cliente), id_tabela_de_preco = ns.id_informado(p.id_tabela_de_preco),
        id_tabeladepecocategoria = ns.id_informado(p.id_tabeladepecocategoria),
        estadofunil = coalesce(ns.id_informado(p.estadofunil), estadofunil, crm.estado_do_negocio(p.id_operacao, 0)),
        valordonegocio = coalesce(p.valordonegocio, 0), percentualdonegocio = coalesce(p.percentualdonegocio, 0),
        pessoafisica = ns.id_informado(p.pessoafisica), periodoentrega_retirada = coalesce(p.periodoentrega, 0),
        observacaodeentrega = p.observacaodeentrega, datadeentrega_retirada = coalesce(ns.data_informada(p.datadeentrega), datadeentrega_retirada),
        valordeentrega = coalesce(p.valordeentrega, 0), processa_primeira_renovacao = coalesce(p.processa_primeira_renovacao, false),
        id_tabela_preco_de_entrega = ns.id_informado(p.id_tabela_preco_de_entrega), processa_primeira_locacao = coalesce(p.processa_primeira_locacao, false),
        datavencimento = ns.data_informada(p.datavencimento), formapagamentoprimeiralocacao = ns.id_informado(p.formapagamentoprimeiralocacao),
        modelocontrato = ns.id_informado(p.modelocontrato), lastupdate = now(), os_virtual = coalesce(p.os_virtual, false),
        vendedor_id = ns.id_informado(p.vendedor_id), data_validade = ns.data_informada(p.data_validade), comissao_vendedor = p.comissao_vendedor,
        desconto_total = p.desconto_total, complemento = p.complemento, imprimir_produtos = p.imprimir_produtos,
        projeto_id = ns.id_informado(p.projeto_id), aditivo = coalesce(p.aditivo, false), numero_contrato = coalesce(p.numero_contrato, numero_contrato),
        autorizacao_pendente = p.autorizacao_pendente, prazo_minimo_devolucao = ns.data_informada(p.prazo_minimo_devolucao),
        gerar_titulo_periodo = p.gerar_titulo_periodo, itens_variaveis = coalesce(p.itens_variaveis, false), rascunho = coalesce(p.rascunho, false),
        modalidadedepagamento_texto = p.modalidadedepagamento_texto, estabelecimentosolicitante = ns.id_informado(p.estabelecimentosolicitante),
        tiponegociopedido = p.tiponegociopedido, diainicioreferencia = p.diainicioreferencia, prazo_locacao = p.prazo_locacao,
        nome_obra = p.nome_obra, updated_by = p.updated_by, updated_at = coalesce(p.updated_at, now())
    WHERE documento = p.documento;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Pedido não encontrado'); END IF;
    SELECT propostaopcao INTO v_proposta FROM crm.negociospropostas WHERE documento = p.documento;
    UPDATE crm.negociospropostas SET id_cliente = ns.id_informado(p.id_cliente), descricao = p.descricao WHERE propostaopcao = v_proposta;
    PERFORM crm.proposta_salva_endereco(p.enderecoentrega, v_proposta, 1);
    PERFORM crm.proposta_salva_endereco(p.enderecocobranca, v_proposta, 2);
    RETURN ns.api_resultado_ok(p.documento::text);
END $$;

-- NegocioExcluirAPI and EncerramentoExcluirAPI: an order or closing not yet processed, with its
-- proposal and everything hung on it.
CREATE FUNCTION crm.api_negocioexcluir(p crm.tp_api_negocioexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE n crm.negocios;
BEGIN
    SELECT * INTO n FROM crm.negocios WHERE documento = p.documento;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Pedido não encontrado'); END IF;
    IF EXISTS (SELECT 1 FROM crm.negociosoperacoesestados WHERE negociooperacaoestado = n.estadofunil AND tipo = 2)
       OR (n.id_contrato IS NOT NULL AND NOT n.aditivo AND n.tiponegocio = 0) THEN
        RETURN ns.api_resultado_erro('O pedido está processado e não pode ser excluído');
    END IF;
    DELETE FROM ns.documentositens WHERE id_documento_associado IN (SELECT propostaopcao FROM crm.negociospropostas WHERE documento = p.documento);
    DELETE FROM crm.negociospropostasitenscontratos WHERE id_documento IN (SELECT propostaopcao FROM crm.negociospropostas WHERE documento = p.documento);
    DELETE FROM crm.negociospropostas_objetosservicos WHERE id_proposta IN (SELECT propostaopcao FROM crm.negociospropostas WHERE documento = p.documento);
    DELETE FROM crm.negociospropostascondicoespagamentos WHERE id_documento IN (SELECT propostaopcao FROM crm.negociospropostas WHERE documento = p.documento);
    DELETE FROM ns.enderecos WHERE id_proposta IN (SELECT propostaopcao FROM crm.negociospropostas WHERE documento = p.documento);
    DELETE FROM crm.negociospropostas WHERE documento = p.documento;
    DELETE FROM financas.emailsnegocios WHERE documento = p.documento;
    DELETE FROM locacoes.pedidos_itens_parcelas WHERE documento = p.documento;
    DELETE FROM locacoes.etapasprojeto WHERE documento = p.documento;
    DELETE FROM locacoes.pedidos_itens_montagem WHERE documento = p.documento;
    DELETE FROM ns.followups WHERE proposta = p.documento;
    DELETE FROM crm.negociosversoes WHERE documento_id = p.documento;
    DELETE FROM crm.negocios WHERE documento = p.documento;
    RETURN ns.api_resultado_ok(p.documento::text);
END $$;

-- NegocioProcessarAPI ("Processar"): the order's offer lines become items of a contract (a new
-- one, or the contract of the order an addendum belongs to), each billed by the billing item of its
-- offer, and a delivery service order is opened for them. The order takes the closing state of its
-- business type and the contract's code; the proposal is approved. Mensagem is the contract's id.
CREATE TYPE crm.tp_processar_proposta_v2 AS (a_proposta uuid, a_usuario uuid);

CREATE FUNCTION crm.processar_proposta_v2(p crm.tp_processar_proposta_v2) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE n crm.negocios; a crm.negociosoperacoes;
        v_estado uuid; v_contrato uuid; v_codigo text; v_conta uuid; v_os uuid; v_sem_item text;
BEGIN
    SELECT ng.* INTO n FROM crm.negocios ng JOIN crm.negociospropostas np ON np.documento = ng.documento WHERE np.propostaopcao = p.a_proposta;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Proposta não encontrada'); END IF;
    SELECT * INTO a FROM crm.negociosoperacoes WHERE proposta_operacao = n.id_operacao;
    IF EXISTS (SELECT 1 FROM crm.negociosoperacoesestados WHERE negociooperacaoestado = n.estadofunil AND tipo <> 0) THEN
        RETURN ns.api_resultado_erro('O pedido já está processado ou cancelado');
    END IF;
    IF n.id_cliente IS NULL THEN
        RETURN ns.api_resultado_erro('O campo ''Responsável Financeiro'' é obrigatório para realizar o processamento.');
    END IF;
    v_estado := crm.estado_do_negocio(n.id_operacao, 2);
    IF v_estado IS NULL THEN RETURN ns.api_resultado_erro('O tipo de negócio não possui estado de fechamento'); END IF;
    IF NOT EXISTS (SELECT 1 FROM ns.documentositens WHERE id_documento_associado = p.a_proposta AND linha_tipo = 2) THEN
        RETURN ns.api_resultado_erro('O pedido não possui itens');
    END IF;
    SELECT string_agg(coalesce(di.object_codigo, di.object_descricao), ', ') INTO v_sem_item FROM ns.documentositens di
    WHERE di.id_documento_associado = p.a_proposta AND di.linha_tipo = 2
      AND NOT EXISTS (SELECT 1 FROM crm.negociospropostasitenscontratos npic WHERE npic.linha_id = di.documentoitem AND npic.item_id IS NOT NULL);
    IF v_sem_item IS NOT NULL THEN
        RETURN ns.api_resultado_erro('Os seguintes itens não possuem item de faturamento: ' || v_sem_item);
    END IF;
    IF n.aditivo AND n.id_contrato IS NOT NULL THEN
        v_contrato := n.id_contrato;
        SELECT codigo INTO v_codigo FROM financas.contratos WHERE contrato = v_contrato;
    ELSE
        SELECT conta INTO v_conta FROM financas.contas WHERE estabelecimento = n.id_estabelecimento ORDER BY codigo LIMIT 1;
        IF v_conta IS NULL THEN
            RETURN ns.api_resultado_erro('O estabelecimento não possui conta para o contrato');
        END IF;
        v_contrato := gen_random_uuid();
        v_codigo := coalesce(n.numero_contrato, crm.proximo_numero(ARRAY(SELECT codigo FROM financas.contratos)));
        INSERT INTO financas.contratos (contrato, codigo, descricao, estabelecimento, conta, datainicial, cancelado, participante, pessoafisica,
            perfilcontrato, tipocontrato, usa_aditivo, pedido_id, id_proposta)
        VALUES (v_contrato, v_codigo, coalesce(n.descricao, 'Pedido ' || n.numero), n.id_estabelecimento, v_conta, n.datadonegocio, false,
            n.id_cliente, n.pessoafisica, CASE WHEN a.venda_de_ativos THEN 'V' ELSE 'L' END, 1, coalesce(a.usa_aditivo, false), n.documento,
            p.a_proposta);
    END IF;
    -- One contract item per billing line of the offer lines.
    UPDATE crm.negociospropostasitenscontratos SET id_itemcontrato = gen_random_uuid()
    WHERE id_documento = p.a_proposta AND item_id IS NOT NULL AND linha_id IN (SELECT documentoitem FROM ns.documentositens WHERE linha_tipo = 2);
    INSERT INTO financas.itenscontratos (itemcontrato, contrato, codigo, quantidade, lastupdate, observacao, servico, id_item_faturamento, valor,
        cancelado, recorrente, processado, liberada_entrega_parcial, data_previsao_locacao, documentoitem)
    SELECT npic.id_itemcontrato, v_contrato, di.object_codigo, npic.item_quantidade, now(), di.object_anotacao, npic.item_id, npic.item_id,
           npic.item_valor_total, false, di.finalidade = 1, false, false, n.datadeentrega_retirada, di.documentoitem
    FROM crm.negociospropostasitenscontratos npic JOIN ns.documentositens di ON di.documentoitem = npic.linha_id AND di.linha_tipo = 2
    WHERE npic.id_documento = p.a_proposta AND npic.id_itemcontrato IS NOT NULL;
    v_os := gen_random_uuid();
    INSERT INTO servicos.ordensservicos (ordemservico, numero, situacao, negocio_id, contrato_id, estabelecimento_id, os_categoria, os_virtual)
    VALUES (v_os, crm.proximo_numero(ARRAY(SELECT numero FROM servicos.ordensservicos)), 0, n.documento, v_contrato, n.id_estabelecimento,
        (SELECT os_categoria FROM servicos.ordensservicos_categorias WHERE tipo = 0 ORDER BY descricao LIMIT 1), n.os_virtual);
    INSERT INTO servicos.ordensservicosobjetosservicos (ordemservico_id, produto_id, lastupdate, situacao_entregaretirada, valor_frete,
        complementado, propostaitemcontrato_id)
    SELECT v_os, sc.produto, now(), 0, di.object_valor_frete, false, npic.propostaitemcontrato
    FROM crm.negociospropostasitenscontratos npic JOIN ns.documentositens di ON di.documentoitem = npic.linha_id
    LEFT JOIN servicos.servicoscatalogo sc ON sc.servicocatalogo = di.linha_object
    WHERE npic.id_documento = p.a_proposta AND npic.id_itemcontrato IS NOT NULL;
    UPDATE crm.negocios SET id_contrato = v_contrato, numero_contrato = v_codigo, estadofunil = v_estado, rascunho = false, lastupdate = now()
    WHERE documento = n.documento;
    UPDATE crm.negociospropostas SET status = 4 WHERE propostaopcao = p.a_proposta;
    RETURN ns.api_resultado_ok(v_contrato::text);
END $$;

-- NegocioDesprocessarAPI ("Desprocessar", and "Cancelar" with a reason): undoes the processing
-- while nothing of it went on (no equipment delivered, delivery order still preliminary, no invoice
-- unless the business type allows it); with a reason the order is cancelled (cancellation state,
-- proposal cancelled), without one it goes back to its first sequence state.
CREATE TYPE crm.tp_api_negociodesprocessar AS (proposta uuid, usuario uuid, motivocancelamento uuid);

CREATE FUNCTION crm.api_negociodesprocessar(p crm.tp_api_negociodesprocessar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE n crm.negocios; a crm.negociosoperacoes; v_estado uuid;
BEGIN
    SELECT ng.* INTO n FROM crm.negocios ng JOIN crm.negociospropostas np ON np.documento = ng.documento WHERE np.propostaopcao = p.proposta;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Proposta não encontrada'); END IF;
    SELECT * INTO a FROM crm.negociosoperacoes WHERE proposta_operacao = n.id_operacao;
    v_estado := crm.estado_do_negocio(n.id_operacao, CASE WHEN ns.id_informado(p.motivocancelamento) IS NULL THEN 0 ELSE 1 END);
    IF v_estado IS NULL AND ns.id_informado(p.motivocancelamento) IS NOT NULL THEN
        RETURN ns.api_resultado_erro('O tipo de negócio não possui estado de cancelamento');
    END IF;
    IF n.id_contrato IS NOT NULL AND EXISTS (SELECT 1 FROM crm.negociosoperacoesestados WHERE negociooperacaoestado = n.estadofunil AND tipo = 2) THEN
        IF EXISTS (SELECT 1 FROM financas.itenscontratos ic JOIN ns.documentositens di ON di.documentoitem = ic.documentoitem
                   WHERE di.id_documento_associado = p.proposta AND ic.objetoservico_id IS NOT NULL) THEN
            RETURN ns.api_resultado_erro('O pedido possui equipamentos entregues e não pode ser desprocessado');
        END IF;
        IF EXISTS (SELECT 1 FROM servicos.ordensservicos WHERE negocio_id = n.documento AND coalesce(situacao, 0) <> 0) THEN
            RETURN ns.api_resultado_erro('O pedido possui ordem de serviço em andamento e não pode ser desprocessado');
        END IF;
        IF NOT coalesce(a.permite_desprocessar_pedido_faturado, false) AND (
               EXISTS (SELECT 1 FROM ns.df_docfis WHERE contrato = n.id_contrato AND NOT coalesce(cancelado, false))
            OR EXISTS (SELECT 1 FROM ns.df_servicos WHERE contrato = n.id_contrato)) THEN
            RETURN ns.api_resultado_erro('O pedido possui faturamento e não pode ser desprocessado');
        END IF;
        DELETE FROM servicos.ordensservicosobjetosservicos
        WHERE ordemservico_id IN (SELECT ordemservico FROM servicos.ordensservicos WHERE negocio_id = n.documento);
        DELETE FROM servicos.ordensservicos WHERE negocio_id = n.documento;
        DELETE FROM financas.itenscontratos
        WHERE documentoitem IN (SELECT documentoitem FROM ns.documentositens WHERE id_documento_associado = p.proposta);
        UPDATE crm.negociospropostasitenscontratos SET id_itemcontrato = NULL WHERE id_documento = p.proposta;
        IF NOT n.aditivo THEN
            DELETE FROM financas.emailscontratos WHERE contrato = n.id_contrato;
            DELETE FROM financas.contratos WHERE contrato = n.id_contrato;
            n.id_contrato := NULL;
        END IF;
    END IF;
    UPDATE crm.negocios SET id_contrato = n.id_contrato, numero_contrato = CASE WHEN n.id_contrato IS NULL THEN NULL ELSE numero_contrato END,
        estadofunil = v_estado, motivocancelamento = ns.id_informado(p.motivocancelamento), lastupdate = now()
    WHERE documento = n.documento;
    UPDATE crm.negociospropostas SET status = CASE WHEN ns.id_informado(p.motivocancelamento) IS NULL THEN 0 ELSE 1 END
    WHERE propostaopcao = p.proposta;
    RETURN ns.api_resultado_ok(n.documento::text);
END $$;

-- NegocioVersaoNovoAPI ("Nova versão"): the proposal as it stands is kept as a version, numbered
-- after the order, with its addresses; the order goes on being edited.
CREATE TYPE crm.tp_api_negocio_versao_novo AS (negocioversao uuid, documento_id uuid, descricao text, numero text,
    enderecoentrega ns.tp_api_endereco_v2, enderecocobranca ns.tp_api_endereco_v2);

CREATE FUNCTION crm.api_negocio_versao_novo(p crm.tp_api_negocio_versao_novo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.negocioversao), gen_random_uuid());
        v_numero text;
BEGIN
    IF NOT EXISTS (SELECT 1 FROM crm.negocios WHERE documento = p.documento_id) THEN RETURN ns.api_resultado_erro('Pedido não encontrado'); END IF;
    v_numero := coalesce(p.numero, (SELECT numero FROM crm.negocios WHERE documento = p.documento_id) || '-' ||
                (SELECT count(*) + 1 FROM crm.negociosversoes WHERE documento_id = p.documento_id));
    INSERT INTO crm.negociosversoes (negocioversao, documento_id, numero, descricao) VALUES (v_id, p.documento_id, v_numero, p.descricao);
    PERFORM crm.proposta_salva_endereco(p.enderecoentrega, v_id, 1);
    PERFORM crm.proposta_salva_endereco(p.enderecocobranca, v_id, 2);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

-- NegocioAtualizarEnderecoAPI ("Atualizar Endereço"): the order's addresses, refused while a
-- service order of the order is open unless told to ignore it.
CREATE TYPE locacoes.tp_api_negocio_atualizar_endereco AS (documento uuid, enderecoentrega ns.tp_api_endereco_v2,
    enderecocobranca ns.tp_api_endereco_v2, ignorar_bloqueio_os bool);

CREATE FUNCTION locacoes.api_negocio_atualizar_endereco(p locacoes.tp_api_negocio_atualizar_endereco) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_proposta uuid;
BEGIN
    SELECT propostaopcao INTO v_proposta FROM crm.negociospropostas WHERE documento = p.documento;
    IF v_proposta IS NULL THEN RETURN ns.api_resultado_erro('Pedido não encontrado'); END IF;
    IF NOT coalesce(p.ignorar_bloqueio_os, false)
       AND EXISTS (SELECT 1 FROM servicos.ordensservicos WHERE negocio_id = p.documento AND coalesce(situacao, 0) IN (0, 1)) THEN
        RETURN ns.api_resultado_erro('Existe ordem de serviço em aberto vinculada ao pedido; o endereço não foi alterado');
    END IF;
    PERFORM crm.proposta_salva_endereco(p.enderecoentrega, v_proposta, 1);
    PERFORM crm.proposta_salva_endereco(p.enderecocobranca, v_proposta, 2);
    RETURN ns.api_resultado_ok('Endereço atualizado com sucesso');
END $$;

-- NegocioAtualizaFreteProdutoAPI: the freight of each offer line of the order is its product's
-- freight in the delivery table range given (0 when the range has none); the order's delivery
-- value becomes their total, which Mensagem carries (invariant decimal).
CREATE TYPE locacoes.tp_api_atualiza_valorfrete_por_produto AS (documento uuid, item_tabela_entrega uuid);

CREATE FUNCTION locacoes.api_atualiza_valorfrete_por_produto(p locacoes.tp_api_atualiza_valorfrete_por_produto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_total numeric;
BEGIN
    UPDATE ns.documentositens di SET object_valor_frete = coalesce((SELECT ip.valor_frete FROM locacoes.tabelas_de_precos_itens_produtos ip
                                                                    WHERE ip.id_tabela_preco_de_entrega_item = p.item_tabela_entrega
                                                                      AND ip.id_oferta = di.linha_object LIMIT 1), 0)
    FROM crm.negociospropostas np WHERE np.documento = p.documento AND di.id_documento_associado = np.propostaopcao AND di.linha_tipo = 2;
    SELECT coalesce(sum(di.object_valor_frete * di.object_quantidade), 0) INTO v_total
    FROM ns.documentositens di JOIN crm.negociospropostas np ON np.propostaopcao = di.id_documento_associado
    WHERE np.documento = p.documento AND di.linha_tipo = 2;
    UPDATE crm.negocios SET valordeentrega = v_total, id_tabela_preco_de_entrega = coalesce(id_tabela_preco_de_entrega,
        (SELECT id_tabela_preco_de_entrega FROM ns.tabelas_precos_de_entregas_itens WHERE id = p.item_tabela_entrega))
    WHERE documento = p.documento;
    RETURN ns.api_resultado_ok(v_total::text);
END $$;

-- Proposta*API: a proposal option of an order with its addresses.
CREATE TYPE crm.tp_api_proposta AS (propostaopcao uuid, documento uuid, datacriacao timestamp, datavalidade timestamp, numero text,
    usuariocriador uuid, status int4, id_cliente uuid, descricao text, enderecoentrega ns.tp_api_endereco_v2,
    enderecocobranca ns.tp_api_endereco_v2, enderecoretirada ns.tp_api_endereco_v2, tiponegocio int4);
CREATE TYPE crm.tp_api_propostaexcluir AS (propostaopcao uuid);

CREATE FUNCTION crm.api_propostanovo(p crm.tp_api_proposta) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.propostaopcao), gen_random_uuid());
BEGIN
    INSERT INTO crm.negociospropostas (propostaopcao, documento, id_cliente, datacriacao, datadevalidade, numero, usuariocriador, status, descricao)
    VALUES (v_id, p.documento, ns.id_informado(p.id_cliente), coalesce(ns.data_informada(p.datacriacao), now()),
        coalesce(ns.data_informada(p.datavalidade), now() + interval '30 days'), p.numero, p.usuariocriador, coalesce(p.status, 0), p.descricao);
    PERFORM crm.proposta_salva_endereco(p.enderecoentrega, v_id, 1);
    PERFORM crm.proposta_salva_endereco(p.enderecocobranca, v_id, 2);
    PERFORM crm.proposta_salva_endereco(p.enderecoretirada, v_id, 3);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_propostaalterar(p crm.tp_api_proposta) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE crm.negociospropostas SET id_cliente = ns.id_informado(p.id_cliente), datadevalidade = coalesce(ns.data_informada(p.datavalidade), datadevalidade),
        numero = coalesce(p.numero, numero), status = coalesce(p.status, status), descricao = p.descricao
    WHERE propostaopcao = p.propostaopcao;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Proposta não encontrada'); END IF;
    PERFORM crm.proposta_salva_endereco(p.enderecoentrega, p.propostaopcao, 1);
    PERFORM crm.proposta_salva_endereco(p.enderecocobranca, p.propostaopcao, 2);
    PERFORM crm.proposta_salva_endereco(p.enderecoretirada, p.propostaopcao, 3);
    RETURN ns.api_resultado_ok(p.propostaopcao::text);
END $$;

CREATE FUNCTION crm.api_propostaexcluir(p crm.tp_api_propostaexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM financas.contratos WHERE id_proposta = p.propostaopcao) THEN
        RETURN ns.api_resultado_erro('A proposta possui contrato e não pode ser excluída');
    END IF;
    DELETE FROM ns.documentositens WHERE id_documento_associado = p.propostaopcao;
    DELETE FROM crm.negociospropostasitenscontratos WHERE id_documento = p.propostaopcao;
    DELETE FROM ns.enderecos WHERE id_proposta = p.propostaopcao;
    DELETE FROM crm.negociospropostas WHERE propostaopcao = p.propostaopcao;
    RETURN ns.api_resultado_ok(p.propostaopcao::text);
END $$;

-- The billing line of an offer line: its offer's billing item of the line's purpose (else the
-- billing item of the offer's product), for the line's quantity, unit value and discount.
CREATE FUNCTION crm.proposta_item_faturamento(p_documentoitem uuid) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE di ns.documentositens; v_item uuid;
BEGIN
    SELECT * INTO di FROM ns.documentositens WHERE documentoitem = p_documentoitem AND linha_tipo = 2;
    IF NOT FOUND THEN RETURN; END IF;
    v_item := coalesce(
        (SELECT sci.itemfaturamento FROM servicos.servicoscatalogoitens sci WHERE sci.servicocatalogo = di.linha_object
         ORDER BY (sci.finalidade = di.finalidade) DESC LIMIT 1),
        (SELECT s.id FROM servicos.servicos s JOIN servicos.servicoscatalogo sc ON sc.produto = s.produto
         WHERE sc.servicocatalogo = di.linha_object ORDER BY s.servico LIMIT 1));
    UPDATE crm.negociospropostasitenscontratos SET item_id = coalesce(v_item, item_id), item_quantidade = di.object_quantidade,
        item_valorunitario = di.object_valor_unitario, item_desconto = di.object_valor_desconto,
        item_valor_total = di.object_quantidade * di.object_valor_unitario - di.object_valor_desconto
    WHERE linha_id = p_documentoitem;
    IF NOT FOUND AND v_item IS NOT NULL THEN
        INSERT INTO crm.negociospropostasitenscontratos (id_documento, linha_id, item_id, item_quantidade, item_valorunitario, item_desconto,
            item_valor_total, id_documento_item, finalidadedecapitulo)
        VALUES (di.id_documento_associado, p_documentoitem, v_item, di.object_quantidade, di.object_valor_unitario, di.object_valor_desconto,
            di.object_quantidade * di.object_valor_unitario - di.object_valor_desconto, p_documentoitem, di.finalidade);
    END IF;
END $$;

-- PropostaItem*API: a line of a proposal (offer, chapter, ...); an offer line keeps its billing
-- line.
CREATE TYPE ns.tp_api_propostaitem AS (documentoitem uuid, id_documento_associado uuid, linha_tipo int4, linha_datatype int4, linha_ordem int4,
    linha_owner uuid, linha_object uuid, object_codigo text, object_descricao text, object_quantidade numeric, object_unidade uuid,
    object_unidade_codigo text, object_unidade_descricao text, object_valor_unitario numeric, object_valor_desconto numeric, tipocapitulo int4,
    finalidade int4, aprovado int4, tipo_owner int4, catalogooferta uuid, contratocomplemento uuid, itemcontratocomplemento uuid,
    complementado bool, object_categoriaproduto uuid, object_anotacao text, object_valor_frete numeric, observacao_expedicao text);
CREATE TYPE ns.tp_api_propostaitemexcluir AS (documentoitem uuid);

CREATE FUNCTION ns.api_propostaitemnovo(p ns.tp_api_propostaitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.documentoitem), gen_random_uuid());
BEGIN
    IF NOT EXISTS (SELECT 1 FROM crm.negociospropostas WHERE propostaopcao = p.id_documento_associado) THEN
        RETURN ns.api_resultado_erro('Proposta não encontrada');
    END IF;
    INSERT INTO ns.documentositens (documentoitem, id_documento_associado, linha_tipo, linha_datatype, linha_ordem, linha_owner, linha_object,
        object_codigo, object_descricao, object_quantidade, object_unidade, object_unidade_codigo, object_unidade_descricao, object_valor_unitario,
        object_valor_desconto, tipocapitulo, finalidade, aprovado, tipo_owner, catalogodeoferta, contratocomplemento, itemcontratocomplemento,
        complementado, object_categoriaproduto, object_anotacao, object_valor_frete, observacao_expedicao)
    VALUES (v_id, p.id_documento_associado, p.linha_tipo, p.linha_datatype,
        coalesce(nullif(p.linha_ordem, 0), (SELECT coalesce(max(linha_ordem), 0) + 1 FROM ns.documentositens WHERE id_documento_associado = p.id_documento_associado)),
        ns.id_informado(p.linha_owner), ns.id_informado(p.linha_object), p.object_codigo, p.object_descricao, coalesce(p.object_quantidade, 0),
        ns.id_informado(p.object_unidade), p.object_unidade_codigo, p.object_unidade_descricao, coalesce(p.object_valor_unitario, 0),
        coalesce(p.object_valor_desconto, 0), coalesce(p.tipocapitulo, 6), coalesce(p.finalidade, 1), p.aprovado, coalesce(p.tipo_owner, 6),
        ns.id_informado(p.catalogooferta), ns.id_informado(p.contratocomplemento), ns.id_informado(p.itemcontratocomplemento),
        coalesce(p.complementado, false), ns.id_informado(p.object_categoriaproduto), p.object_anotacao, p.object_valor_frete, p.observacao_expedicao);
    PERFORM crm.proposta_item_faturamento(v_id);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_propostaitemalterar(p ns.tp_api_propostaitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE ns.documentositens SET linha_tipo = p.linha_tipo, linha_datatype = p.linha_datatype, linha_ordem = coalesce(nullif(p.linha_ordem, 0), linha_ordem),
        linha_owner = ns.id_informado(p.linha_owner), linha_object = ns.id_informado(p.linha_object), object_codigo = p.object_codigo,
        object_descricao = p.object_descricao, object_quantidade = coalesce(p.object_quantidade, 0), object_unidade = ns.id_informado(p.object_unidade),
        object_unidade_codigo = p.object_unidade_codigo, object_unidade_descricao = p.object_unidade_descricao,
        object_valor_unitario = coalesce(p.object_valor_unitario, 0), object_valor_desconto = coalesce(p.object_valor_desconto, 0),
        tipocapitulo = coalesce(p.tipocapitulo, tipocapitulo), finalidade = coalesce(p.finalidade, finalidade), aprovado = p.aprovado,
        tipo_owner = coalesce(p.tipo_owner, tipo_owner), catalogodeoferta = ns.id_informado(p.catalogooferta),
        contratocomplemento = ns.id_informado(p.contratocomplemento), itemcontratocomplemento = ns.id_informado(p.itemcontratocomplemento),
        complementado = coalesce(p.complementado, false), object_categoriaproduto = ns.id_informado(p.object_categoriaproduto),
        object_anotacao = p.object_anotacao, object_valor_frete = p.object_valor_frete, observacao_expedicao = p.observacao_expedicao
    WHERE documentoitem = p.documentoitem;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Item não encontrado'); END IF;
    PERFORM crm.proposta_item_faturamento(p.documentoitem);
    RETURN ns.api_resultado_ok(p.documentoitem::text);
END $$;

CREATE FUNCTION ns.api_propostaitemexcluir(p ns.tp_api_propostaitemexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM financas.itenscontratos WHERE documentoitem = p.documentoitem) THEN
        RETURN ns.api_resultado_erro('O item está em um contrato e não pode ser excluído');
    END IF;
    DELETE FROM crm.negociospropostasitenscontratos WHERE linha_id = p.documentoitem;
    DELETE FROM ns.documentositens WHERE linha_owner = p.documentoitem;
    DELETE FROM ns.documentositens WHERE documentoitem = p.documentoitem;
    RETURN ns.api_resultado_ok(p.documentoitem::text);
END $$;

-- PropostaItemFaturamento*API: the billing lines of a proposal line.
CREATE TYPE crm.tp_api_propostaitemfaturamento AS (propostaitemcontrato uuid, id_documento uuid, linha_id uuid, item_id uuid, item_owner uuid,
    item_quantidade numeric, item_valorunitario numeric, item_desconto numeric, item_valor_total numeric, item_cancelado numeric,
    data_cancelamento timestamp, id_documento_item uuid, id_item_de_contrato uuid, id_capitulo uuid, indice int4, capitulo_codigo text,
    capitulo_descricao text, naturezapadrao bool, id_itemcontrato uuid, item_quantidadeatual numeric, tipodesconto int4,
    percentualdesconto numeric, finalidadedecapitulo int4, id_origem uuid, tipo_origem int4, item_valor_total_contrato numeric,
    item_valounitario_contrato numeric);
CREATE TYPE crm.tp_api_propostaitemfaturamentoexcluir AS (propostaitemcontrato uuid);

CREATE FUNCTION crm.api_propostaitemfaturamentonovo(p crm.tp_api_propostaitemfaturamento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.propostaitemcontrato), gen_random_uuid());
BEGIN
    INSERT INTO crm.negociospropostasitenscontratos (propostaitemcontrato, id_documento, linha_id, item_id, item_owner, item_quantidade,
        item_valorunitario, item_desconto, item_valor_total, id_documento_item, item_quantidadeatual, item_cancelado, data_cancelamento,
        id_item_de_contrato, id_capitulo, indice, capitulo_codigo, capitulo_descricao, naturezapadrao, id_itemcontrato, tipodesconto,
        percentualdesconto, finalidadedecapitulo, id_origem, tipo_origem, item_valor_total_contrato, item_valounitario_contrato)
    VALUES (v_id, p.id_documento, coalesce(ns.id_informado(p.linha_id), ns.id_informado(p.id_documento_item)), ns.id_informado(p.item_id),
        ns.id_informado(p.item_owner), coalesce(p.item_quantidade, 0), coalesce(p.item_valorunitario, 0), coalesce(p.item_desconto, 0),
        coalesce(nullif(p.item_valor_total, 0), coalesce(p.item_quantidade, 0) * coalesce(p.item_valorunitario, 0) - coalesce(p.item_desconto, 0)),
        coalesce(ns.id_informado(p.id_documento_item), ns.id_informado(p.linha_id)), p.item_quantidadeatual, coalesce(p.item_cancelado, 0),
        ns.data_informada(p.data_cancelamento), ns.id_informado(p.id_item_de_contrato), ns.id_informado(p.id_capitulo), coalesce(p.indice, 0),
        p.capitulo_codigo, p.capitulo_descricao, coalesce(p.naturezapadrao, false), ns.id_informado(p.id_itemcontrato), coalesce(p.tipodesconto, 0),
        coalesce(p.percentualdesconto, 0), coalesce(p.finalidadedecapitulo, 0), ns.id_informado(p.id_origem), coalesce(p.tipo_origem, 0),
        coalesce(p.item_valor_total_contrato, 0), coalesce(p.item_valounitario_contrato, 0));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_propostaitemfaturamentoalterar(p crm.tp_api_propostaitemfaturamento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE crm.negociospropostasitenscontratos SET item_id = ns.id_informado(p.item_id), item_owner = ns.id_informado(p.item_owner),
        item_quantidade = coalesce(p.item_quantidade, 0), item_valorunitario = coalesce(p.item_valorunitario, 0), item_desconto = coalesce(p.item_desconto, 0),
        item_valor_total = coalesce(nullif(p.item_valor_total, 0), coalesce(p.item_quantidade, 0) * coalesce(p.item_valorunitario, 0) - coalesce(p.item_desconto, 0)),
        item_quantidadeatual = p.item_quantidadeatual, item_cancelado = coalesce(p.item_cancelado, 0), data_cancelamento = ns.data_informada(p.data_cancelamento),
        tipodesconto = coalesce(p.tipodesconto, 0), percentualdesconto = coalesce(p.percentualdesconto, 0), naturezapadrao = coalesce(p.naturezapadrao, false)
    WHERE propostaitemcontrato = p.propostaitemcontrato;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Item de faturamento da proposta não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.propostaitemcontrato::text);
END $$;

CREATE FUNCTION crm.api_propostaitemfaturamentoexcluir(p crm.tp_api_propostaitemfaturamentoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.pedidos_itens_montagem_propostasitenscontratos WHERE id_propostaitemcontrato = p.propostaitemcontrato;
    DELETE FROM crm.negociospropostasitenscontratos WHERE propostaitemcontrato = p.propostaitemcontrato;
    RETURN ns.api_resultado_ok(p.propostaitemcontrato::text);
END $$;

-- PropostaAtivo*API: the equipment of a closing (what is picked up) with its pickup address;
-- locacoes.api_propostaativo_confirmarendereco confirms the addresses of all of them.
CREATE TYPE crm.tp_api_propostaativo AS (id uuid, id_proposta uuid, id_objetoservico uuid, endereco_confirmado bool,
    endereco_retirada ns.tp_api_endereco_v2, complementado bool);
CREATE TYPE crm.tp_api_propostaativoexcluir AS (id uuid);

CREATE FUNCTION crm.api_propostaativonovo(p crm.tp_api_propostaativo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.id), gen_random_uuid());
        v_os servicos.objetosservicos;
BEGIN
    SELECT * INTO v_os FROM servicos.objetosservicos WHERE objetoservico = p.id_objetoservico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('O equipamento é obrigatório'); END IF;
    INSERT INTO crm.negociospropostas_objetosservicos (id, id_proposta, id_objetoservico, contrato, itemcontrato, id_item_faturamento,
        endereco_confirmado, complementado, id_endereco_retirada, lastupdate)
    SELECT v_id, p.id_proposta, p.id_objetoservico, v_os.id_contrato, ic.itemcontrato, ic.id_item_faturamento, coalesce(p.endereco_confirmado, false),
        coalesce(p.complementado, false), crm.proposta_salva_endereco(p.endereco_retirada, p.id_proposta, 3), now()
    FROM (SELECT 1) x LEFT JOIN financas.itenscontratos ic ON ic.objetoservico_id = p.id_objetoservico AND ic.contrato = v_os.id_contrato
         AND NOT coalesce(ic.cancelado, false)
    LIMIT 1;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_propostaativoalterar(p crm.tp_api_propostaativo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE crm.negociospropostas_objetosservicos SET endereco_confirmado = coalesce(p.endereco_confirmado, false),
        complementado = coalesce(p.complementado, false),
        id_endereco_retirada = coalesce(crm.proposta_salva_endereco(p.endereco_retirada, p.id_proposta, 3), id_endereco_retirada), lastupdate = now()
    WHERE id = p.id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Equipamento não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION crm.api_propostaativoexcluir(p crm.tp_api_propostaativoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM crm.negociospropostas_objetosservicos WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION locacoes.api_propostaativo_confirmarendereco(p_proposta uuid) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE crm.negociospropostas_objetosservicos SET endereco_confirmado = true, lastupdate = now() WHERE id_proposta = p_proposta;
    RETURN ns.api_resultado_ok(p_proposta::text);
END $$;

-- CondicaoPagamento*API: payment conditions of a proposal.
CREATE TYPE crm.tp_api_condicaopagamento AS (propostacondicaopagamento uuid, id_formapagamentoservicorecorrente uuid, id_documento uuid, valor numeric);

CREATE FUNCTION crm.api_condicaodepagamentonovo(p crm.tp_api_condicaopagamento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.propostacondicaopagamento), gen_random_uuid());
BEGIN
    IF ns.id_informado(p.id_formapagamentoservicorecorrente) IS NULL THEN RETURN ns.api_resultado_erro('A forma de pagamento é obrigatória'); END IF;
    INSERT INTO crm.negociospropostascondicoespagamentos (propostacondicaopagamento, aprovada, sinal_data_vencimento, id_documento,
        id_formapagamentoservicorecorrente, lastupdate, valor)
    VALUES (v_id, false, now(), p.id_documento, p.id_formapagamentoservicorecorrente, now(), coalesce(p.valor, 0));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_condicaopagamentoalterar(p crm.tp_api_condicaopagamento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF ns.id_informado(p.id_formapagamentoservicorecorrente) IS NULL THEN RETURN ns.api_resultado_erro('A forma de pagamento é obrigatória'); END IF;
    UPDATE crm.negociospropostascondicoespagamentos SET id_formapagamentoservicorecorrente = p.id_formapagamentoservicorecorrente,
        valor = coalesce(p.valor, 0), lastupdate = now()
    WHERE propostacondicaopagamento = p.propostacondicaopagamento;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Condição de pagamento não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.propostacondicaopagamento::text);
END $$;

CREATE TYPE crm.tp_api_condicaopagamentoexcluir AS (propostacondicaopagamento uuid);
CREATE FUNCTION crm.api_condicaopagamentoexcluir(p crm.tp_api_condicaopagamentoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM crm.negociospropostascondicoespagamentos WHERE propostacondicaopagamento = p.propostacondicaopagamento;
    RETURN ns.api_resultado_ok(p.propostacondicaopagamento::text);
END $$;

-- EtapaProjeto*API: project stages of an order (a tree through etapapai_id); deleting a stage
-- deletes the stages under it.
CREATE TYPE locacoes.tp_api_etapaprojeto AS (etapaprojeto uuid, descricao text, valor text, ordem int4, documento uuid, etapapai_id uuid, titulo text);

CREATE FUNCTION locacoes.api_etapaprojetonovo(p locacoes.tp_api_etapaprojeto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.etapaprojeto), gen_random_uuid());
BEGIN
    INSERT INTO locacoes.etapasprojeto (etapaprojeto, titulo, descricao, valor, ordem, documento, etapapai_id)
    VALUES (v_id, p.titulo, p.descricao, p.valor, coalesce(p.ordem, 0), p.documento, ns.id_informado(p.etapapai_id));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_etapaprojetoaltera(p locacoes.tp_api_etapaprojeto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF p.etapaprojeto = p.etapapai_id THEN RETURN ns.api_resultado_erro('A etapa não pode ser pai de si mesma'); END IF;
    UPDATE locacoes.etapasprojeto SET titulo = p.titulo, descricao = p.descricao, valor = p.valor, ordem = coalesce(p.ordem, 0),
        etapapai_id = ns.id_informado(p.etapapai_id)
    WHERE etapaprojeto = p.etapaprojeto;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Etapa não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.etapaprojeto::text);
END $$;

CREATE FUNCTION locacoes.api_etapaprojetoexclui(p locacoes.tp_api_etapaprojeto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    WITH RECURSIVE arvore AS (SELECT p.etapaprojeto AS id UNION SELECT e.etapaprojeto FROM locacoes.etapasprojeto e JOIN arvore a ON e.etapapai_id = a.id)
    DELETE FROM locacoes.etapasprojeto WHERE etapaprojeto IN (SELECT id FROM arvore);
    RETURN ns.api_resultado_ok(p.etapaprojeto::text);
END $$;

-- PedidoItemParcela*Api: instalments of an order.
CREATE TYPE locacoes.tp_api_pedidositensparcelas AS (pedido_item_parcela uuid, vencimento timestamp, valor numeric, documento uuid);
CREATE TYPE locacoes.tp_api_pedidositensparcelasexcluir AS (pedido_item_parcela uuid);

CREATE FUNCTION locacoes.api_pedidositensparcelasnovo(p locacoes.tp_api_pedidositensparcelas) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.pedido_item_parcela), gen_random_uuid());
BEGIN
    IF ns.data_informada(p.vencimento) IS NULL THEN RETURN ns.api_resultado_erro('O vencimento é obrigatório'); END IF;
    INSERT INTO locacoes.pedidos_itens_parcelas (pedido_item_parcela, vencimento, valor, documento) VALUES (v_id, p.vencimento, coalesce(p.valor, 0), p.documento);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_pedidositensparcelasalterar(p locacoes.tp_api_pedidositensparcelas) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF ns.data_informada(p.vencimento) IS NULL THEN RETURN ns.api_resultado_erro('O vencimento é obrigatório'); END IF;
    UPDATE locacoes.pedidos_itens_parcelas SET vencimento = p.vencimento, valor = coalesce(p.valor, 0) WHERE pedido_item_parcela = p.pedido_item_parcela;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Parcela não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.pedido_item_parcela::text);
END $$;

CREATE FUNCTION locacoes.api_pedidositensparcelasexcluir(p locacoes.tp_api_pedidositensparcelasexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.pedidos_itens_parcelas WHERE pedido_item_parcela = p.pedido_item_parcela;
    RETURN ns.api_resultado_ok(p.pedido_item_parcela::text);
END $$;

-- EmailNegocio*API: e-mail contacts of an order (copied to its contract when it is processed).
CREATE TYPE financas.tp_api_emailnegocio AS (emailnegocio uuid, email text, nome text, documento uuid, responsavel bool, tipo_contato int4, cpf text);

CREATE FUNCTION financas.api_emailnegocionovo(p financas.tp_api_emailnegocio) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.emailnegocio), gen_random_uuid());
BEGIN
    IF coalesce(p.email, '') !~ '^[^@\s]+@[^@\s]+$' THEN RETURN ns.api_resultado_erro('E-mail inválido'); END IF;
    INSERT INTO financas.emailsnegocios (emailnegocio, email, cpf, nome, documento, responsavel, tipo_contato)
    VALUES (v_id, p.email, p.cpf, p.nome, p.documento, coalesce(p.responsavel, false), coalesce(p.tipo_contato, 0));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION financas.api_emailnegocioalterar(p financas.tp_api_emailnegocio) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF coalesce(p.email, '') !~ '^[^@\s]+@[^@\s]+$' THEN RETURN ns.api_resultado_erro('E-mail inválido'); END IF;
    UPDATE financas.emailsnegocios SET email = p.email, cpf = p.cpf, nome = p.nome, responsavel = coalesce(p.responsavel, false),
        tipo_contato = coalesce(p.tipo_contato, 0)
    WHERE emailnegocio = p.emailnegocio;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('E-mail não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.emailnegocio::text);
END $$;

CREATE FUNCTION financas.api_emailnegocioexcluir(p financas.tp_api_emailnegocio) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM financas.emailsnegocios WHERE emailnegocio = p.emailnegocio;
    RETURN ns.api_resultado_ok(p.emailnegocio::text);
END $$;

-- ImagemComplemento*API and ArquivoProposta*API: the image of an order or of a proposal line
-- (negocio_id is either) and the proposal file of an order; a new one replaces the old one.
CREATE TYPE locacoes.tp_api_imagemcomplementonovo AS (negocio_id uuid, descricao text, dados bytea);
CREATE TYPE locacoes.tp_api_imagemcomplementoexcluir AS (negocio_id uuid);

CREATE FUNCTION locacoes.api_imagemcomplementoexcluir(p locacoes.tp_api_imagemcomplementoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE crm.negocios SET imagem_complemento_id = NULL WHERE documento = p.negocio_id;
    UPDATE ns.documentositens SET imagem_complemento_id = NULL WHERE documentoitem = p.negocio_id;
    DELETE FROM locacoes.imagens_complementos WHERE negocio_id = p.negocio_id;
    RETURN ns.api_resultado_ok(p.negocio_id::text);
END $$;

CREATE FUNCTION locacoes.api_imagemcomplementonovo(p locacoes.tp_api_imagemcomplementonovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := gen_random_uuid();
BEGIN
    IF p.dados IS NULL OR length(p.dados) = 0 THEN RETURN ns.api_resultado_erro('A imagem está vazia'); END IF;
    IF NOT EXISTS (SELECT 1 FROM crm.negocios WHERE documento = p.negocio_id) AND NOT EXISTS (SELECT 1 FROM ns.documentositens WHERE documentoitem = p.negocio_id) THEN
        RETURN ns.api_resultado_erro('Pedido não encontrado');
    END IF;
    PERFORM locacoes.api_imagemcomplementoexcluir(ROW(p.negocio_id)::locacoes.tp_api_imagemcomplementoexcluir);
    INSERT INTO locacoes.imagens_complementos (imagem_complemento_id, descricao, dados, negocio_id) VALUES (v_id, p.descricao, p.dados, p.negocio_id);
    UPDATE crm.negocios SET imagem_complemento_id = v_id WHERE documento = p.negocio_id;
    UPDATE ns.documentositens SET imagem_complemento_id = v_id WHERE documentoitem = p.negocio_id;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE TYPE locacoes.tp_api_arquivopropostanovo AS (negocio_id uuid, nome_arquivo text, dados bytea);
CREATE TYPE locacoes.tp_api_arquivopropostaexcluir AS (negocio_id uuid);

CREATE FUNCTION locacoes.api_arquivopropostaexcluir(p locacoes.tp_api_arquivopropostaexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid;
BEGIN
    SELECT arquivo_proposta_id INTO v_id FROM crm.negocios WHERE documento = p.negocio_id;
    UPDATE crm.negocios SET arquivo_proposta_id = NULL WHERE documento = p.negocio_id;
    DELETE FROM locacoes.arquivos_propostas WHERE arquivo_proposta_id = v_id;
    RETURN ns.api_resultado_ok(p.negocio_id::text);
END $$;

CREATE FUNCTION locacoes.api_arquivopropostanovo(p locacoes.tp_api_arquivopropostanovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := gen_random_uuid();
BEGIN
    IF NOT EXISTS (SELECT 1 FROM crm.negocios WHERE documento = p.negocio_id) THEN RETURN ns.api_resultado_erro('Pedido não encontrado'); END IF;
    IF p.dados IS NULL OR length(p.dados) = 0 THEN RETURN ns.api_resultado_erro('O arquivo está vazio'); END IF;
    PERFORM locacoes.api_arquivopropostaexcluir(ROW(p.negocio_id)::locacoes.tp_api_arquivopropostaexcluir);
    INSERT INTO locacoes.arquivos_propostas (arquivo_proposta_id, nome_arquivo, dados) VALUES (v_id, p.nome_arquivo, p.dados);
    UPDATE crm.negocios SET arquivo_proposta_id = v_id WHERE documento = p.negocio_id;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

-- Followup*API: follow-ups of an order, by the user who writes them.
CREATE TYPE ns.tp_api_followupnovo AS (followup uuid, tipofollowup uuid, usuario uuid, atendimento uuid, ordemservico uuid, proposta uuid,
    atendimentonegociacao uuid, pedidogerencial uuid, oportunidade uuid, promocaolead uuid, departamento uuid, participante uuid, data timestamp,
    responsavel uuid, tipo int4, resumo text, historico text);
CREATE TYPE ns.tp_api_followupalterar AS (followup uuid, tipofollowup uuid, atendimento uuid, ordemservico uuid, proposta uuid,
    atendimentonegociacao uuid, pedidogerencial uuid, oportunidade uuid, promocaolead uuid, departamento uuid, participante uuid,
    responsavel uuid, tipo int4, resumo text, historico text);
CREATE TYPE ns.tp_api_followupexcluir AS (followup uuid);

CREATE FUNCTION ns.api_followupnovo(p ns.tp_api_followupnovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.followup), gen_random_uuid());
BEGIN
    IF ns.id_informado(p.tipofollowup) IS NULL THEN RETURN ns.api_resultado_erro('O tipo obrigatório'); END IF;
    INSERT INTO ns.followups (followup, tipofollowup, proposta, usuario, data, historico)
    VALUES (v_id, p.tipofollowup, p.proposta, p.usuario, coalesce(ns.data_informada(p.data), now()), p.historico);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_followupalterar(p ns.tp_api_followupalterar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF ns.id_informado(p.tipofollowup) IS NULL THEN RETURN ns.api_resultado_erro('O tipo obrigatório'); END IF;
    UPDATE ns.followups SET tipofollowup = p.tipofollowup, historico = p.historico WHERE followup = p.followup;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Follow-up não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.followup::text);
END $$;

CREATE FUNCTION ns.api_followupexcluir(p ns.tp_api_followupexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM ns.followups WHERE followup = p.followup;
    RETURN ns.api_resultado_ok(p.followup::text);
END $$;

-- Encerramento (closing of a contract, tiponegocio 1): created on its screen (EncerramentoNovoAPI)
-- or from the order ("Encerrar", EncerramentoProcessarFromOriginalAPI, with the contract items
-- picked); "Gerar Documento" (crm.gera_documentos_retirada) opens the pickup service order of its
-- equipment and closes it; "Desprocessar" undoes that while the pickup order is still preliminary.
CREATE TYPE crm.tp_api_encerramentonovo AS (documento uuid, id_operacao uuid, numero text, dataemissao timestamp, datadonegocio timestamp,
    id_estabelecimento uuid, id_cliente uuid, id_contato uuid, estadofunil uuid, estadoprocessamento text, descricao text, uf text,
    usuariocriador uuid, periodoentrega_retirada int4, datadeentrega_retirada timestamp, pessoafisica uuid, valorderetirada numeric,
    documento_origem uuid, os_virtual bool, id_contrato uuid);
CREATE TYPE crm.tp_api_encerramentoalterar AS (documento uuid, id_operacao uuid, dataemissao timestamp, datadonegocio timestamp,
    id_estabelecimento uuid, id_cliente uuid, id_contato uuid, estadofunil uuid, estadoprocessamento text, descricao text, uf text,
    periodoentrega_retirada int4, datadeentrega_retirada timestamp, valorderetirada numeric, os_virtual bool, id_contrato uuid);

CREATE FUNCTION crm.api_encerramentonovo(p crm.tp_api_encerramentonovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.documento), gen_random_uuid());
        v_numero text := coalesce(p.numero, crm.proximo_numero(ARRAY(SELECT numero FROM crm.negocios)));
BEGIN
    IF ns.id_informado(p.id_operacao) IS NULL THEN RETURN ns.api_resultado_erro('O Tipo de Negócio é obrigatório'); END IF;
    IF ns.id_informado(p.id_estabelecimento) IS NULL THEN RETURN ns.api_resultado_erro('O Estabelecimento é obrigatório'); END IF;
    INSERT INTO crm.negocios (documento, id_operacao, id_contrato, numero, descricao, dataemissao, datadonegocio, id_estabelecimento, id_cliente,
        estadofunil, valordonegocio, percentualdonegocio, pessoafisica, periodoentrega_retirada, datadeentrega_retirada, valordeentrega,
        processa_primeira_renovacao, tiponegocio, processa_primeira_locacao, documento_origem, lastupdate, os_virtual, aditivo, historico,
        itens_variaveis, rascunho)
    VALUES (v_id, p.id_operacao, ns.id_informado(p.id_contrato), v_numero, p.descricao, coalesce(ns.data_informada(p.dataemissao), now()),
        coalesce(ns.data_informada(p.datadonegocio), now()), p.id_estabelecimento, ns.id_informado(p.id_cliente),
        coalesce(ns.id_informado(p.estadofunil), crm.estado_do_negocio(p.id_operacao, 0)), 0, 0, ns.id_informado(p.pessoafisica),
        coalesce(p.periodoentrega_retirada, 0), coalesce(ns.data_informada(p.datadeentrega_retirada), now()), coalesce(p.valorderetirada, 0),
        false, 1, false, ns.id_informado(p.documento_origem), now(), coalesce(p.os_virtual, false), false, false, false, false);
    INSERT INTO crm.negociospropostas (documento, id_cliente, datacriacao, datadevalidade, numero, usuariocriador, status, descricao)
    VALUES (v_id, ns.id_informado(p.id_cliente), now(), now() + interval '30 days', v_numero, p.usuariocriador, 0, p.descricao);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_encerramentoalterar(p crm.tp_api_encerramentoalterar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE crm.negocios SET id_operacao = p.id_operacao, descricao = p.descricao, dataemissao = coalesce(ns.data_informada(p.dataemissao), dataemissao),
        datadonegocio = coalesce(ns.data_informada(p.datadonegocio), datadonegocio), id_estabelecimento = p.id_estabelecimento,
        id_cliente = ns.id_informado(p.id_cliente), estadofunil = coalesce(ns.id_informado(p.estadofunil), estadofunil),
        periodoentrega_retirada = coalesce(p.periodoentrega_retirada, 0),
        datadeentrega_retirada = coalesce(ns.data_informada(p.datadeentrega_retirada), datadeentrega_retirada),
        valordeentrega = coalesce(p.valorderetirada, 0), os_virtual = coalesce(p.os_virtual, false),
        id_contrato = coalesce(ns.id_informado(p.id_contrato), id_contrato), lastupdate = now()
    WHERE documento = p.documento AND tiponegocio = 1;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Encerramento não encontrado'); END IF;
    UPDATE crm.negociospropostas SET id_cliente = ns.id_informado(p.id_cliente), descricao = p.descricao WHERE documento = p.documento;
    RETURN ns.api_resultado_ok(p.documento::text);
END $$;

CREATE TYPE crm.tp_api_encerramentoprocessarfromoriginal AS (proposta uuid, datadeentrega_retirada timestamp, datadonegocio timestamp,
    periodo int4, usuario uuid, os_virtual bool, itenscontrato text);

CREATE FUNCTION crm.api_encerramentoprocessarfromoriginal(p crm.tp_api_encerramentoprocessarfromoriginal) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE n crm.negocios; v_id uuid := gen_random_uuid(); v_proposta uuid := gen_random_uuid(); v_numero text;
        v_itens uuid[] := string_to_array(nullif(p.itenscontrato, ''), ',')::uuid[];
BEGIN
    SELECT ng.* INTO n FROM crm.negocios ng JOIN crm.negociospropostas np ON np.documento = ng.documento WHERE np.propostaopcao = p.proposta;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Proposta não encontrada'); END IF;
    IF n.id_contrato IS NULL THEN RETURN ns.api_resultado_erro('O pedido não possui contrato'); END IF;
    IF coalesce(array_length(v_itens, 1), 0) = 0 THEN RETURN ns.api_resultado_erro('Nenhum item selecionado'); END IF;
    IF EXISTS (SELECT 1 FROM unnest(v_itens) i LEFT JOIN financas.itenscontratos ic ON ic.itemcontrato = i
               WHERE ic.itemcontrato IS NULL OR ic.contrato <> n.id_contrato OR ic.objetoservico_id IS NULL) THEN
        RETURN ns.api_resultado_erro('Os itens selecionados não pertencem ao contrato do pedido');
    END IF;
    v_numero := crm.proximo_numero(ARRAY(SELECT numero FROM crm.negocios));
    INSERT INTO crm.negocios (documento, id_operacao, id_contrato, numero, descricao, dataemissao, datadonegocio, id_estabelecimento, id_cliente,
        estadofunil, valordonegocio, percentualdonegocio, pessoafisica, periodoentrega_retirada, datadeentrega_retirada, valordeentrega,
        processa_primeira_renovacao, tiponegocio, processa_primeira_locacao, documento_origem, lastupdate, os_virtual, aditivo, historico,
        itens_variaveis, rascunho, numero_contrato)
    VALUES (v_id, n.id_operacao, n.id_contrato, v_numero, 'Encerramento do pedido ' || n.numero, now(), coalesce(ns.data_informada(p.datadonegocio), now()),
        n.id_estabelecimento, n.id_cliente, crm.estado_do_negocio(n.id_operacao, 0), 0, 0, n.pessoafisica, coalesce(p.periodo, 0),
        coalesce(ns.data_informada(p.datadeentrega_retirada), now()), 0, false, 1, false, n.documento, now(), coalesce(p.os_virtual, false),
        false, false, false, false, n.numero_contrato);
    INSERT INTO crm.negociospropostas (propostaopcao, documento, id_cliente, datacriacao, datadevalidade, numero, usuariocriador, status)
    VALUES (v_proposta, v_id, n.id_cliente, now(), now() + interval '30 days', v_numero, p.usuario, 0);
    INSERT INTO crm.negociospropostas_objetosservicos (id_proposta, id_objetoservico, contrato, itemcontrato, id_item_faturamento)
    SELECT v_proposta, ic.objetoservico_id, ic.contrato, ic.itemcontrato, ic.id_item_faturamento
    FROM financas.itenscontratos ic WHERE ic.itemcontrato = ANY (v_itens);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE TYPE crm.tp_gera_documentos_retirada AS (proposta uuid, usuario uuid);

CREATE FUNCTION crm.gera_documentos_retirada(p crm.tp_gera_documentos_retirada) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE n crm.negocios; v_estado uuid; v_os uuid := gen_random_uuid();
BEGIN
    SELECT ng.* INTO n FROM crm.negocios ng JOIN crm.negociospropostas np ON np.documento = ng.documento WHERE np.propostaopcao = p.proposta;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Encerramento não encontrado'); END IF;
    IF EXISTS (SELECT 1 FROM crm.negociosoperacoesestados WHERE negociooperacaoestado = n.estadofunil AND tipo <> 0) THEN
        RETURN ns.api_resultado_erro('Os documentos deste encerramento já foram gerados');
    END IF;
    v_estado := crm.estado_do_negocio(n.id_operacao, 2);
    IF v_estado IS NULL THEN RETURN ns.api_resultado_erro('O tipo de negócio não possui estado de fechamento'); END IF;
    IF NOT EXISTS (SELECT 1 FROM crm.negociospropostas_objetosservicos WHERE id_proposta = p.proposta) THEN
        RETURN ns.api_resultado_erro('O encerramento não possui equipamentos');
    END IF;
    INSERT INTO servicos.ordensservicos (ordemservico, numero, situacao, negocio_id, contrato_id, estabelecimento_id, os_categoria, os_virtual)
    VALUES (v_os, crm.proximo_numero(ARRAY(SELECT numero FROM servicos.ordensservicos)), 0, n.documento, n.id_contrato, n.id_estabelecimento,
        (SELECT os_categoria FROM servicos.ordensservicos_categorias WHERE tipo = 1 ORDER BY descricao LIMIT 1), n.os_virtual);
    INSERT INTO servicos.ordensservicosobjetosservicos (ordemservico_id, produto_id, objetoservicobase_id, objetoservicobasearetirar_id, lastupdate,
        situacao_entregaretirada, complementado, objetoservico_id)
    SELECT v_os, o.produto, o.objetoservicobase, o.objetoservicobase, now(), 1, npos.complementado, o.objetoservico
    FROM crm.negociospropostas_objetosservicos npos JOIN servicos.objetosservicos o ON o.objetoservico = npos.id_objetoservico
    WHERE npos.id_proposta = p.proposta;
    UPDATE crm.negocios SET estadofunil = v_estado, lastupdate = now() WHERE documento = n.documento;
    UPDATE crm.negociospropostas SET status = 4 WHERE propostaopcao = p.proposta;
    RETURN ns.api_resultado_ok(v_os::text);
END $$;

CREATE TYPE crm.tp_api_encerramentodesprocessar AS (proposta uuid, usuario uuid);

CREATE FUNCTION crm.api_encerramentodesprocessar(p crm.tp_api_encerramentodesprocessar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE n crm.negocios;
BEGIN
    SELECT ng.* INTO n FROM crm.negocios ng JOIN crm.negociospropostas np ON np.documento = ng.documento WHERE np.propostaopcao = p.proposta;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Encerramento não encontrado'); END IF;
    IF EXISTS (SELECT 1 FROM servicos.ordensservicos WHERE negocio_id = n.documento AND coalesce(situacao, 0) <> 0) THEN
        RETURN ns.api_resultado_erro('A ordem de serviço de retirada já está em andamento e o encerramento não pode ser desprocessado');
    END IF;
    DELETE FROM servicos.ordensservicosobjetosservicos
    WHERE ordemservico_id IN (SELECT ordemservico FROM servicos.ordensservicos WHERE negocio_id = n.documento);
    DELETE FROM servicos.ordensservicos WHERE negocio_id = n.documento;
    UPDATE crm.negocios SET estadofunil = crm.estado_do_negocio(n.id_operacao, 0), lastupdate = now() WHERE documento = n.documento;
    UPDATE crm.negociospropostas SET status = 0 WHERE propostaopcao = p.proposta;
    RETURN ns.api_resultado_ok(n.documento::text);
END $$;

-- Proposal lines as the order's item grid shows them.
CREATE VIEW locacoes.vw_documentositens AS
    SELECT di.documentoitem, di.id_documento_associado, di.object_unidade, di.object_categoriaproduto, di.linha_tipo, di.linha_ordem,
           di.linha_object, di.linha_owner, di.object_codigo, di.object_descricao, di.object_quantidade, di.object_valor_unitario,
           di.object_valor_desconto, di.tipocapitulo, di.finalidade, di.tipo_owner, di.catalogodeoferta, di.contratocomplemento,
           di.itemcontratocomplemento, di.complementado, di.object_anotacao, di.object_valor_frete,
           coalesce(di.object_unidade_codigo, u.codigo) AS object_unidade_codigo, coalesce(di.object_unidade_descricao, u.descricao) AS object_unidade_descricao,
           di.observacao_expedicao, di.imagem_complemento_id, n.id_contrato AS contrato,
           EXISTS (SELECT 1 FROM locacoes.pedidos_itens_montagem m WHERE m.documentoitem = di.documentoitem) AS possui_montagem
    FROM ns.documentositens di
    LEFT JOIN estoque.unidades u ON u.unidade = di.object_unidade
    LEFT JOIN crm.negociospropostas np ON np.propostaopcao = di.id_documento_associado
    LEFT JOIN crm.negocios n ON n.documento = np.documento;

-- Equipment of a client under contract: the key ativo_contrato_composition joins equipment and
-- contract.
CREATE VIEW crm.vw_objetosservicos_cliente AS
    SELECT o.objetoservico::text || '|' || coalesce(o.id_contrato::text, '') AS ativo_contrato_composition, o.objetoservico, o.tipo_id,
           o.grupoempresarial_id, o.produto, o.endereco_id, coalesce(o.codigo, b.codigo) AS codigo, p.especificacao AS nome,
           coalesce(o.numero_serie, b.numero_serie) AS numero_serie, o.precocompra, o.observacao, o.objetoservicobase, o.detentor_id,
           o.proprietario_id, c.participante AS id_cliente, o.data_cadastro, o.pessoafisica_id, o.id_contrato, o.situacao
    FROM servicos.objetosservicos o
    JOIN financas.contratos c ON c.contrato = o.id_contrato
    LEFT JOIN servicos.objetosservicosbase b ON b.objetoservicobase = o.objetoservicobase
    LEFT JOIN estoque.produtos p ON p.produto = o.produto;

CREATE VIEW crm.vw_negociospropostas_objetosservicos AS
    SELECT npos.id, npos.id_proposta, npos.id_objetoservico, to_char(npos.lastupdate, 'YYYY-MM-DD HH24:MI:SS') AS lastupdate,
           npos.id_endereco_retirada, npos.endereco_confirmado, npos.complementado,
           npos.id_objetoservico::text || '|' || coalesce(npos.contrato::text, '') AS ativo_contrato_composition,
           coalesce(o.codigo, b.codigo) AS codigo, coalesce(o.numero_serie, b.numero_serie) AS numero_serie, p.especificacao,
           c.codigo AS contrato, o.produto AS id_produto
    FROM crm.negociospropostas_objetosservicos npos
    LEFT JOIN servicos.objetosservicos o ON o.objetoservico = npos.id_objetoservico
    LEFT JOIN servicos.objetosservicosbase b ON b.objetoservicobase = o.objetoservicobase
    LEFT JOIN estoque.produtos p ON p.produto = o.produto
    LEFT JOIN financas.contratos c ON c.contrato = npos.contrato;

-- What processing an order produced: its contract, service orders, fiscal documents, expedition
-- orders and titles.
CREATE VIEW crm.vw_resumo_pedido_processado AS
    SELECT c.contrato AS id, 'CONTRATO' AS documentogerado, c.codigo AS numero, CASE WHEN c.cancelado THEN 'Cancelado' ELSE 'Ativo' END AS situacao,
           n.documento AS negocio, c.contrato AS registro, 0 AS tipo, 'Visualizar' AS acoes
    FROM crm.negocios n JOIN financas.contratos c ON c.contrato = n.id_contrato
    UNION ALL
    SELECT os.ordemservico, 'ORDEM DE SERVIÇO', os.numero,
           CASE coalesce(os.situacao, 0) WHEN 0 THEN 'Preliminar' WHEN 1 THEN 'Agendada' WHEN 2 THEN 'Encerrada' WHEN 3 THEN 'Faturada sem cobrança'
                WHEN 4 THEN 'Faturada' ELSE 'Cancelada' END, os.negocio_id, os.ordemservico, 3, 'Visualizar'
    FROM servicos.ordensservicos os WHERE os.negocio_id IS NOT NULL
    UNION ALL
    SELECT d.id, 'DOCUMENTO FISCAL', d.numero, CASE WHEN d.cancelado THEN 'Cancelado' ELSE 'Emitido' END, n.documento, d.id, 1, 'Visualizar DANFE'
    FROM ns.df_docfis d JOIN crm.negocios n ON n.documento = d.id_documento_vinculado
    UNION ALL
    SELECT r.ra, 'ORDEM DE EXPEDIÇÃO', NULL::text, 'Aberta', r.documento, r.ra, 2, NULL
    FROM estoque.ra r JOIN crm.negocios n ON n.documento = r.documento;

-- Billing lines of a proposal with the equipment and item they bill (the assembly screen lists
-- them to choose from).
CREATE VIEW locacoes.vw_negociospropostasitenscontratos AS
    SELECT npic.propostaitemcontrato, coalesce(s.servico || ' - ', '') || coalesce(s.descricao, di.object_descricao) AS item,
           coalesce(o.codigo, b.codigo) AS equipamento, coalesce(o.numero_serie, b.numero_serie) AS numero_serie, np.documento, n.id_contrato AS contrato
    FROM crm.negociospropostasitenscontratos npic
    JOIN crm.negociospropostas np ON np.propostaopcao = npic.id_documento
    JOIN crm.negocios n ON n.documento = np.documento
    LEFT JOIN ns.documentositens di ON di.documentoitem = npic.linha_id
    LEFT JOIN servicos.servicos s ON s.id = npic.item_id
    LEFT JOIN financas.itenscontratos ic ON ic.itemcontrato = npic.id_itemcontrato
    LEFT JOIN servicos.objetosservicos o ON o.objetoservico = ic.objetoservico_id
    LEFT JOIN servicos.objetosservicosbase b ON b.objetoservicobase = o.objetoservicobase;
