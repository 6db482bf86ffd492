-- Pedido, contract side: the views (and the two parameterised row sources) the contract screens
-- browse, over the real tables.

-- Customers (responsáveis financeiros) and pacientes as the lookups and the contract joins read
-- them (Yoda's filter by set of customers reads clienteativado). Shared with other screens of the
-- program: created here only when no earlier file did.
DO $$ BEGIN
    IF to_regclass('ns.vw_pessoas_locacoes') IS NULL THEN
        CREATE VIEW ns.vw_pessoas_locacoes AS
        SELECT id, pessoa, nome, nomefantasia, email, tiponegocio, coalesce(cnpj, cpf) AS cnpj, clienteativado FROM ns.pessoas;
    END IF;
    IF to_regclass('ns.vw_pessoasfisicas_locacoes') IS NULL THEN
        CREATE VIEW ns.vw_pessoasfisicas_locacoes AS SELECT pessoafisica, codigo, nome FROM ns.pessoasfisicas;
    END IF;
END $$;

-- Rental contracts with the data of their order (pedido) and business type (tipo de negócio).
-- A contract can be closed while it is open and holds an item not cancelled. The origin contract
-- is the one of the order this order complements.
CREATE VIEW financas.vw_contratos_locacao AS
SELECT c.contrato, c.codigo, c.descricao, c.estabelecimento, c.estabelecimentosolicitante, c.conta, c.datainicial,
       coalesce(c.prazo_minimo_devolucao, n.prazo_minimo_devolucao) AS prazo_minimo_devolucao, c.cancelado, c.participante,
       c.pessoafisica, c.perfilcontrato, c.tipocontrato,
       (SELECT concat_ws(', ', concat_ws(' ', e.tipologradouro, e.logradouro, e.numero), e.bairro, e.cidade, e.uf)
        FROM ns.enderecos e WHERE e.id_proposta = c.id_proposta AND e.tipoendereco = 1 LIMIT 1) AS endereco,
       a.descricao AS tiponegocio, n.numero AS pedido, est.nome AS situacao_pedido,
       NOT c.cancelado AND EXISTS (SELECT 1 FROM financas.itenscontratos i WHERE i.contrato = c.contrato AND NOT coalesce(i.cancelado, false))
           AS podeencerrar,
       co.codigo AS contrato_complementado_codigo, po.nome AS contrato_complementado_participante,
       c.arquivo_contrato_id, c.numero, c.processa_primeira_locacao, c.numero_externo, c.id_proposta, n.nome_obra, c.telefones,
       c.usa_aditivo, coalesce(a.usa_entrega_parcial, false) AS usa_entrega_parcial, v.nome AS vendedor, c.pedido_id
FROM financas.contratos c
LEFT JOIN crm.negocios n ON n.documento = c.pedido_id
LEFT JOIN crm.negociosoperacoes a ON a.proposta_operacao = n.id_operacao
LEFT JOIN crm.negociosoperacoesestados est ON est.negociooperacaoestado = n.estadofunil
LEFT JOIN ns.pessoasfisicas v ON v.pessoafisica = n.vendedor_id
LEFT JOIN crm.negocios norigem ON norigem.documento = n.documento_origem
LEFT JOIN financas.contratos co ON co.contrato = norigem.id_contrato AND co.contrato <> c.contrato
LEFT JOIN ns.pessoas po ON po.id = co.participante;

-- Contracts whose business type delivers in parts, and whether an item released for partial
-- delivery still has no service order.
CREATE VIEW locacoes.vw_contratos_locacao_entrega_parcial AS
SELECT c.contrato, c.codigo, c.descricao, c.estabelecimento, c.conta, c.datainicial, c.prazo_minimo_devolucao, c.cancelado,
       c.participante, c.pessoafisica, c.perfilcontrato, c.tipocontrato, c.endereco, c.tiponegocio, c.pedido, c.podeencerrar, c.numero,
       c.processa_primeira_locacao,
       EXISTS (SELECT 1 FROM financas.itenscontratos i
               WHERE i.contrato = c.contrato AND coalesce(i.liberada_entrega_parcial, false) AND NOT coalesce(i.cancelado, false)
                 AND NOT EXISTS (SELECT 1 FROM servicos.ordensservicosobjetosservicos osos
                                 WHERE osos.propostaitemcontrato_id = i.id_item_faturamento)) AS existe_item_liberado_sem_os,
       c.usa_aditivo, c.usa_entrega_parcial, c.pedido_id
FROM financas.vw_contratos_locacao c
WHERE c.usa_entrega_parcial;

-- Suspensions of billing of contract items (ocorrências "SUSPENSAOLOCACAO", discounts). A
-- suspension lasts to the end of its month and over the following ones until a reactivation
-- ("REATIVACAOLOCACAO", pointing at it) ends it; a reactivation in the same month shortens it
-- instead (ndias), so it ends the day after data + ndias.
CREATE VIEW financas.vw_suspensoes_itens AS
SELECT o.ocorrenciacontrato, o.itemcontrato, o.data,
       coalesce(r.data, CASE WHEN o.data + (o.ndias + 1) * interval '1 day' < date_trunc('month', o.data) + interval '1 month'
                             THEN o.data + (o.ndias + 1) * interval '1 day' END) AS datareativacao
FROM financas.ocorrenciascontratos o
LEFT JOIN LATERAL (SELECT min(x.data) AS data FROM financas.ocorrenciascontratos x
                   WHERE x.ocorrenciacontratoorigem = o.ocorrenciacontrato AND x.observacao = 'REATIVACAOLOCACAO') r ON true
WHERE o.observacao = 'SUSPENSAOLOCACAO' AND o.tipo = 1;

-- Contract items as the item tabs show them: their asset, suspension, last billed day, partial
-- delivery and assembly. vw_itemcontrato_locacao holds the recurring ones,
-- vw_itemcontrato_locacao_naorecorrente the others.
CREATE VIEW financas.vw_itenscontratos_locacao AS
SELECT ic.itemcontrato, ic.contrato, ic.codigo, c.contrato_complementado_codigo, c.contrato_complementado_participante,
       coalesce(ic.cancelado, false) AS cancelado, coalesce(ic.valor, 0) AS valor,
       EXISTS (SELECT 1 FROM financas.alteracoescontratos a WHERE a.itemcontrato = ic.itemcontrato AND a.status = 0) AS emfinalizacao,
       ic.objetoservico_id, os.codigo AS ativocodigo, os.numero_serie,
       (CASE WHEN s.ocorrenciacontrato IS NULL THEN 0 ELSE 1 END)::int2 AS tiposuspensao,
       coalesce(ic.ultimadataprocessamento, c.datainicial) AS ultimadataprocessamento, s.data AS datasuspensao,
       sv.produto, ic.servico AS itemfaturamento, ic.id_item_faturamento, coalesce(ic.liberada_entrega_parcial, false) AS liberada_entrega_parcial,
       EXISTS (SELECT 1 FROM locacoes.pedidos_itens_montagem_equipamentos m WHERE m.itemcontrato = ic.itemcontrato) AS possui_montagem,
       ic.data_previsao_locacao, ic.expedicao_locacao, coalesce(ic.recorrente, true) AS recorrente
FROM financas.itenscontratos ic
JOIN financas.vw_contratos_locacao c ON c.contrato = ic.contrato
LEFT JOIN servicos.servicos sv ON sv.id = ic.servico
LEFT JOIN servicos.objetosservicos os ON os.objetoservico = ic.objetoservico_id
LEFT JOIN LATERAL (SELECT v.ocorrenciacontrato, v.data FROM financas.vw_suspensoes_itens v
                   WHERE v.itemcontrato = ic.itemcontrato AND v.datareativacao IS NULL ORDER BY v.data DESC LIMIT 1) s ON true;

CREATE VIEW financas.vw_itemcontrato_locacao AS
SELECT itemcontrato, contrato, codigo, contrato_complementado_codigo, contrato_complementado_participante, cancelado, valor, emfinalizacao,
       objetoservico_id, ativocodigo, numero_serie, tiposuspensao, ultimadataprocessamento, datasuspensao, produto, itemfaturamento,
       id_item_faturamento, liberada_entrega_parcial, possui_montagem, data_previsao_locacao, expedicao_locacao
FROM financas.vw_itenscontratos_locacao WHERE recorrente;

CREATE VIEW financas.vw_itemcontrato_locacao_naorecorrente AS
SELECT itemcontrato, contrato, codigo, contrato_complementado_codigo, contrato_complementado_participante, cancelado, valor, emfinalizacao,
       objetoservico_id, ativocodigo, numero_serie, tiposuspensao, ultimadataprocessamento, datasuspensao, produto, itemfaturamento,
       id_item_faturamento, liberada_entrega_parcial, possui_montagem, data_previsao_locacao, expedicao_locacao
FROM financas.vw_itenscontratos_locacao WHERE NOT recorrente;

-- Occurrences (suspensions and reactivations) of contract items with their contract. A suspension
-- still in force is "Suspenso", one that was reactivated "Ativo"; diascorridos counts the days
-- suspended up to its reactivation or today.
CREATE VIEW financas.vw_ocorrenciascontratos AS
SELECT o.ocorrenciacontrato, o.itemcontrato, ic.contrato, o.data, ic.codigo,
       (coalesce(s.datareativacao, current_date)::date - o.data::date)::int2 AS diascorridos,
       CASE WHEN s.ocorrenciacontrato IS NULL THEN NULL WHEN s.datareativacao IS NULL THEN 'Suspenso' ELSE 'Ativo' END AS situacao,
       o.observacao, s.datareativacao, c.codigo AS contrato_codigo, p.nome AS participante_nome, pf.nome AS paciente,
       c.estabelecimento AS id_estabelecimento
FROM financas.ocorrenciascontratos o
JOIN financas.itenscontratos ic ON ic.itemcontrato = o.itemcontrato
JOIN financas.contratos c ON c.contrato = ic.contrato
LEFT JOIN financas.vw_suspensoes_itens s ON s.ocorrenciacontrato = o.ocorrenciacontrato
LEFT JOIN ns.pessoas p ON p.id = c.participante
LEFT JOIN ns.pessoasfisicas pf ON pf.pessoafisica = c.pessoafisica;

-- Items requested by a contract's orders (the original and its addenda), by category, with the
-- quantity shipped by effective shipping documents. complementado is the addendum's order.
CREATE VIEW locacoes.vw_resumo_itens_contrato AS
SELECT di.documentoitem, n.documento, c.contrato, n.numero AS pedido, di.object_codigo, di.object_descricao,
       coalesce(di.object_quantidade, 0) AS object_quantidade,
       coalesce((SELECT sum(ep.quantidade) FROM locacoes.enviosprodutos ep
                 JOIN locacoes.documentosenvio de ON de.documentoenvio = ep.documentoenvio_id AND de.envio_efetivado
                 WHERE ep.documentoitem_id = di.documentoitem), 0)::numeric AS qtd_enviada,
       coalesce(di.object_categoriaproduto, pr.categoriadeproduto) AS object_categoriaproduto, di.linha_object AS object_produto, di.linha_object AS produto,
       u.codigo AS object_unidade_codigo, u.descricao AS object_unidade_descricao,
       CASE WHEN n.aditivo THEN n.documento END AS complementado,
       s.nomefantasia AS estabelecimento, p.nome AS cliente, c.codigo
FROM financas.contratos c
JOIN crm.negocios n ON n.id_contrato = c.contrato
JOIN crm.negociospropostas np ON np.documento = n.documento
JOIN ns.documentositens di ON di.id_documento_associado = np.propostaopcao
LEFT JOIN estoque.produtos pr ON pr.produto = di.linha_object
LEFT JOIN estoque.unidades u ON u.unidade = di.object_unidade
LEFT JOIN ns.estabelecimentos s ON s.estabelecimento = c.estabelecimento
LEFT JOIN ns.pessoas p ON p.id = c.participante;

-- Partial delivery control: each requested line of the contract's orders and how many of its
-- contract items were delivered (have their asset).
CREATE VIEW locacoes.vw_controle_itens_contrato AS
SELECT r.documentoitem, r.pedido, r.contrato, r.object_codigo, r.object_descricao, r.object_quantidade,
       (SELECT count(*) FROM financas.itenscontratos ic
        JOIN crm.negociospropostasitenscontratos npic ON npic.propostaitemcontrato = ic.id_item_faturamento
        WHERE npic.id_documento_item = r.documentoitem AND ic.objetoservico_id IS NOT NULL AND NOT coalesce(ic.cancelado, false))::numeric
           AS qtd_enviada
FROM locacoes.vw_resumo_itens_contrato r;

-- Products of a shipping document (the shipping and preliminary shipping reports).
CREATE VIEW locacoes.vw_produtos_enviados AS
SELECT ep.envioproduto, ep.documentoenvio_id AS documentoenvio, p.codigo, p.especificacao, ep.quantidade, ep.data_envio,
       u.codigo AS unidade, coalesce(di.object_quantidade, 0)::float8 AS qtd_solic,
       ep.quantidade * coalesce(p.volume_pesobruto, 0) AS peso
FROM locacoes.enviosprodutos ep
JOIN estoque.produtos p ON p.produto = ep.produto_id
LEFT JOIN estoque.unidades u ON u.unidade = p.unidadedemedida
LEFT JOIN ns.documentositens di ON di.documentoitem = ep.documentoitem_id;

-- Products of a return document by condition (the return report): good, lost, with parts
-- exchanged, useless, charged for maintenance.
CREATE VIEW locacoes.vw_produtos_retornados AS
SELECT rp.documentoretorno_id, p.codigo, p.especificacao,
       greatest(sum(rp.quantidade) - coalesce(sum(rp.quantidade) FILTER (WHERE rp.inutilizado OR rp.troca_peca), 0) - sum(rp.qtd_perda), 0) AS qtd_bom,
       sum(rp.qtd_perda) AS qtd_perda, coalesce(sum(rp.quantidade) FILTER (WHERE rp.troca_peca), 0) AS qtd_troca,
       coalesce(sum(rp.quantidade) FILTER (WHERE rp.inutilizado), 0) AS qtd_inut, sum(rp.quantidade) AS qtd_total,
       coalesce(sum(rp.quantidade) FILTER (WHERE rp.cobra_manutencao), 0) AS qtd_cob,
       sum(rp.quantidade * coalesce(p.volume_pesobruto, 0)) AS peso
FROM locacoes.retornoproduto rp
JOIN estoque.produtos p ON p.produto = rp.produto_id
GROUP BY rp.documentoretorno_id, p.codigo, p.especificacao;

-- Returned products with a pending (useless, parts exchanged, transformed) and their indemnity:
-- the product's indemnity value, the parts exchanged and what was recorded.
CREATE VIEW locacoes.vw_indenizacao_retorno AS
SELECT rp.retornoproduto, rp.documentoretorno_id, ir.indenizacaoretorno, p.especificacao, coalesce(p.valor_indenizacao, 0) AS valor_indenizacao,
       rp.quantidade, rp.inutilizado, rp.troca_peca, rp.transformacao, ir.total AS total_gravado, coalesce(ir.desconto, 0) AS desconto,
       rp.produto_id, dr.contrato_id, rp.qtd_perda, t.qtd_peca, t.desc_peca, t.valor_peca
FROM locacoes.retornoproduto rp
JOIN locacoes.documentosretorno dr ON dr.documentoretorno = rp.documentoretorno_id
JOIN estoque.produtos p ON p.produto = rp.produto_id
LEFT JOIN locacoes.indenizacaoretorno ir ON ir.retornoproduto_id = rp.retornoproduto
LEFT JOIN LATERAL (SELECT sum(tp.quantidade)::float8 AS qtd_peca, string_agg(comp.descricao, ', ') AS desc_peca,
                          sum(tp.quantidade * coalesce(cp.precovenda, 0)) AS valor_peca
                   FROM locacoes.retornoprodutotrocapeca tp
                   LEFT JOIN servicos.componentes comp ON comp.componente = tp.componente_id
                   LEFT JOIN estoque.itens it ON it.id = comp.id_item
                   LEFT JOIN estoque.produtos cp ON cp.produto = it.produto
                   WHERE tp.retornoproduto_id = rp.retornoproduto
                   HAVING count(*) > 0) t ON true;

-- Per contract and product: shipped and returned by effective documents, useless, with the
-- product's indemnity value, unit and weight (the contract's final report).
CREATE VIEW locacoes.vw_resumo_indenizacao AS
SELECT md5(m.contrato::text || m.produto::text)::uuid AS id, m.contrato, p.especificacao, sum(m.enviado) AS qtd_enviada,
       sum(m.retornado) AS qtd_retornada, coalesce(p.valor_indenizacao, 0) AS valor_unitario, u.codigo AS object_unidade_codigo,
       coalesce(p.volume_pesobruto, 0) AS peso, sum(m.inutilizado) AS qtd_inut
FROM (SELECT de.contrato_id AS contrato, ep.produto_id AS produto, ep.quantidade AS enviado, 0::float8 AS retornado, 0::float8 AS inutilizado
      FROM locacoes.enviosprodutos ep JOIN locacoes.documentosenvio de ON de.documentoenvio = ep.documentoenvio_id AND de.envio_efetivado
      UNION ALL
      SELECT dr.contrato_id, rp.produto_id, 0, rp.quantidade, CASE WHEN rp.inutilizado THEN rp.quantidade ELSE 0 END
      FROM locacoes.retornoproduto rp JOIN locacoes.documentosretorno dr ON dr.documentoretorno = rp.documentoretorno_id AND dr.efetivado) m
JOIN estoque.produtos p ON p.produto = m.produto
LEFT JOIN estoque.unidades u ON u.unidade = p.unidadedemedida
GROUP BY m.contrato, m.produto, p.especificacao, p.valor_indenizacao, u.codigo, p.volume_pesobruto;

-- History of the contracts, with the user's name.
CREATE VIEW locacoes.vw_historicos AS
SELECT h.historico, h.data, h.descricao, h.motivo, coalesce(u.nome, u.login) AS usuario, h.id_usuario, h.tipo, h.id_contrato, h.id_item
FROM locacoes.historicos h
LEFT JOIN ns.usuarios u ON u.usuario = h.id_usuario;

-- Changes of customer of one contract (the screen's parameter param_contrato).
CREATE FUNCTION locacoes.vw_historico_troca_cliente_contrato(param_contrato uuid)
RETURNS TABLE (historico uuid, contrato uuid, data_hora timestamp, usuario text, cliente_anterior text, cliente_atual text, observacao text)
LANGUAGE sql STABLE AS $$
    SELECT h.historico, h.contrato, h.data_hora, coalesce(u.nome, u.login), pa.nome, pn.nome, h.observacao
    FROM locacoes.historicos_trocas_clientes h
    LEFT JOIN ns.usuarios u ON u.usuario = h.usuario
    LEFT JOIN ns.pessoas pa ON pa.id = h.cliente_anterior
    LEFT JOIN ns.pessoas pn ON pn.id = h.cliente_atual
    WHERE h.contrato = param_contrato
$$;

-- Rental invoices (pre-invoices, model PRE) of one contract with their bill (título). An invoice
-- numbered "-" is not issued yet; situation 13 is cancelled.
CREATE FUNCTION locacoes.faturas_locacao(param_contrato uuid)
RETURNS TABLE (id uuid, id_titulo uuid, vencimento timestamp, numero text, valor numeric, numero_mascarado text, situacao text,
               numero_titulo text, situacao_titulo text, emissao timestamp, cliente text, contrato_codigo text, contrato uuid,
               tiponegocio uuid, id_estabelecimento uuid, origem text)
LANGUAGE sql STABLE AS $$
    SELECT fatura.id, titulo.id, titulo.vencimento, fatura.numero, titulo.valor::numeric,
           CASE WHEN fatura.numero = '-' THEN '-' ELSE lpad(fatura.numero, 6, '0') END,
           CASE WHEN titulo.situacao = 3 OR fatura.situacao = 13 THEN 'Cancelado' WHEN fatura.numero = '-' THEN 'Não Emitido' ELSE 'Emitido' END,
           titulo.numero,
           CASE WHEN titulo.situacao = 0 THEN 'Aberto'
                WHEN titulo.situacao = 1 AND titulo.id_renegociacao_gerada IS NOT NULL THEN 'Quitado(Renegociado)'
                WHEN titulo.situacao = 1 THEN 'Quitado' WHEN titulo.situacao = 2 THEN 'Em Débito'
                WHEN titulo.situacao = 3 THEN 'Cancelado' ELSE 'Outros' END,
           fatura.emissao, cliente.nome, contrato.codigo, contrato.contrato, pedido.id_operacao, fatura.id_estabelecimento,
           CASE WHEN EXISTS (SELECT 1 FROM locacoes.gestao_avarias g WHERE g.id_fatura = fatura.id) THEN 'Avaria' ELSE 'Locação' END
    FROM ns.df_servicos s
    JOIN ns.df_docfis fatura ON fatura.id = s.id_docfis AND fatura.modelo = 'PRE'
    JOIN financas.titulos titulo ON titulo.id = s.titulo
    JOIN financas.contratos contrato ON contrato.contrato = s.contrato
    LEFT JOIN ns.pessoas cliente ON cliente.id = titulo.id_pessoa
    LEFT JOIN crm.negocios pedido ON pedido.documento = contrato.pedido_id
    WHERE s.contrato = param_contrato
$$;

-- Early returns: pickups of contracts closed (order of type encerramento) before the contract's
-- minimum return date, with the treatment given to each (a fee charged or released); id is the
-- treatment's, none while the pickup has no treatment yet.
CREATE VIEW locacoes.vw_devolucoes_antecipadas AS
SELECT d.id, pedido.numero AS numero_pedido, pedido.datadonegocio AS data_pedido,
       c.prazo_minimo_devolucao, c.codigo, enc.numero AS numero_encerramento, enc.datadonegocio AS data_encerramento,
       os.numero AS numero_os, d.tratamento, d.valor, d.data_pagamento, d.comentario, os.ordemservico AS id_ordemservico_retirada,
       c.estabelecimento AS id_estabelecimento, d.created_by, d.created_at, d.updated_by, d.updated_at
FROM crm.negocios enc
JOIN financas.vw_contratos_locacao c ON c.contrato = enc.id_contrato
JOIN crm.negocios pedido ON pedido.documento = c.pedido_id
JOIN servicos.ordensservicos os ON os.negocio_id = enc.documento
JOIN servicos.ordensservicos_categorias cat ON cat.os_categoria = os.os_categoria AND cat.tipo = 1
LEFT JOIN locacoes.devolucoes_antecipadas d ON d.id_ordemservico_retirada = os.ordemservico
WHERE enc.tiponegocio = 1 AND enc.datadonegocio < c.prazo_minimo_devolucao;

-- Damage management records with their contract, customer, asset and pickup service order. The
-- service order's date is its data_criacao when the order records one, else the record's date.
CREATE VIEW locacoes.vw_gestao_avarias AS
SELECT g.gestao_avaria, g.contrato, g.objetoservicobase, g.observacao, g.numero, c.codigo AS contrato_codigo,
       b.numero_serie AS ativo_numeroserie,
       CASE g.tratamento WHEN 0 THEN 'Liberado Sem Taxa' WHEN 200 THEN 'Taxa Cobrada' END AS tratamento_descricao, g.tratamento,
       g.ordemservico_retirada, os.numero AS os_numero, coalesce((to_jsonb(os) ->> 'data_criacao')::timestamp, g.created_at) AS os_data,
       g.processado, g.id_rps, s.nomefantasia AS estabelecimento_nomefantasia, p.nomefantasia AS cliente_nomefantasia,
       p.nome AS cliente_razaosocial, p.email AS cliente_email, coalesce(p.cnpj, p.cpf) AS cliente_documento,
       pr.codigo AS produto_codigo, pr.especificacao AS produto_especificacao,
       (SELECT concat_ws(', ', concat_ws(' ', e.tipologradouro, e.logradouro, e.numero), e.bairro, e.cidade, e.uf)
        FROM ns.enderecos e WHERE e.id_ordemservico = g.ordemservico_retirada OR (e.id_proposta = c.id_proposta AND e.tipoendereco = 1)
        ORDER BY e.id_ordemservico IS NULL LIMIT 1) AS os_endereco,
       g.id_fatura, c.estabelecimento AS id_estabelecimento, g.created_by, g.created_at, g.updated_by, g.updated_at
FROM locacoes.gestao_avarias g
JOIN financas.contratos c ON c.contrato = g.contrato
LEFT JOIN servicos.objetosservicosbase b ON b.objetoservicobase = g.objetoservicobase
LEFT JOIN estoque.produtos pr ON pr.produto = b.produto
LEFT JOIN servicos.ordensservicos os ON os.ordemservico = g.ordemservico_retirada
LEFT JOIN ns.estabelecimentos s ON s.estabelecimento = c.estabelecimento
LEFT JOIN ns.pessoas p ON p.id = c.participante;

-- Attachments of contracts (module 1) with their document and the description of their type in the
-- contract's business group.
CREATE VIEW ns.vw_anexoscontrato AS
SELECT a.anexomodulo, a.arquivo, a.descricao, coalesce(a.tipo, 0) AS tipo, a.id_modulodoanexo, a.documentoged, d.documento,
       t.descricao AS tipo_anexo
FROM ns.anexosmodulos a
LEFT JOIN ns.documentosged d ON d.documentoged = a.documentoged
LEFT JOIN financas.contratos c ON c.contrato = a.id_modulodoanexo
LEFT JOIN ns.estabelecimentos s ON s.estabelecimento = c.estabelecimento
LEFT JOIN ns.empresas e ON e.empresa = s.empresa
LEFT JOIN financas.tiposanexoscontratos t ON t.codigo = a.tipo AND t.id_grupoempresarial IS NOT DISTINCT FROM e.grupoempresarial
WHERE a.modulodoanexo = 1;
