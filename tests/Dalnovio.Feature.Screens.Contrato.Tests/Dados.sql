-- Test data of the contract screens (establishment 0101 of the seed): two customers, a business
-- type with partial delivery, an order with one requested line (10 scaffolds), its contract CT-T1
-- (using addenda) with four items, an effective shipment of 12, two invoices (bill paid, bill
-- open), a closing order before the minimum return date with its pickup service order and asset,
-- an attachment type that releases shipments, a stock place.
INSERT INTO ns.pessoas (id, pessoa, nome, nomefantasia, cnpj, email, bloqueado, contratounificadonacobranca, clienteativado) VALUES
 ('c0a70000-0000-0000-0000-000000000001', 'CT1', 'Construtora Teste Um Ltda', 'Construtora Um', '11222333000144', 'um@teste.com.br', false, false, 1),
 ('c0a70000-0000-0000-0000-000000000002', 'CT2', 'Obras Teste Dois SA', 'Obras Dois', '55666777000188', 'dois@teste.com.br', false, false, 1);
INSERT INTO ns.conjuntosclientes (conjunto, registro)
SELECT c.conjunto, p.id FROM ns.conjuntos c, ns.pessoas p WHERE c.cadastro = 6 AND p.id IN ('c0a70000-0000-0000-0000-000000000001', 'c0a70000-0000-0000-0000-000000000002');

INSERT INTO crm.negociosoperacoes (proposta_operacao, codigo, descricao, gerarcontratoautorizado, tornarcampodescricaoobrigatorio, exigirresponsavellegal,
    utilizapaciente, complementacontrato, processa_primeira_renovacao, processa_primeira_locacao, usavencimentomodelocontrato, crianota,
    podegerarfaturatituloaberto, podesercomplementado, gerarprorataaocriarretirada, emitefaturalocacaoautomaticamente, utilizaformato_contratomesano,
    informa_familia, usa_projeto, usa_aditivo, usa_entrega_parcial, usa_complemento, configurar_item_como_variavel, calcular_frete_retirada,
    usa_modalidadedepagamento_texto, usa_gestaoavaria, usa_itemmontagem, usainicioreferencia, diainicioreferencia, usarecorrenciapropriaitenscontrato,
    usatrocaprestador, usatipovalor, usafreteporitem, usamodelocontrato, formaautorizacao, usacobrancaminima, usa_transf_equipamento,
    estabelecimento_responsavel_financeiro, permite_desprocessar_pedido_faturado, cobranca_integral, id_grupoempresarial)
VALUES ('c0a70000-0000-0000-0000-000000000010', 'LOCT', 'Locação de andaimes (teste)', false, false, false, false, false, false, false, false, false,
    false, false, false, false, false, false, false, true, true, true, false, false, false, true, false, false, 1, false, false, false, false, false, 0,
    false, false, false, false, false, '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01');

INSERT INTO financas.projetos (projeto, cliente_id, estabelecimento_id, bloqueado, codigo, nome)
VALUES ('c0a70000-0000-0000-0000-000000000023', 'c0a70000-0000-0000-0000-000000000001', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03', false, 'OBT', 'Obra do teste');
INSERT INTO crm.negocios (projeto_id, documento, id_operacao, numero, dataemissao, datadonegocio, id_estabelecimento, id_cliente, valordonegocio, percentualdonegocio,
    periodoentrega_retirada, datadeentrega_retirada, valordeentrega, processa_primeira_renovacao, tiponegocio, processa_primeira_locacao, os_virtual,
    aditivo, historico, itens_variaveis, rascunho, prazo_minimo_devolucao) VALUES
 ('c0a70000-0000-0000-0000-000000000023', 'c0a70000-0000-0000-0000-000000000020', 'c0a70000-0000-0000-0000-000000000010', 'PT-0001', '2025-01-10', '2025-01-10', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03',
  'c0a70000-0000-0000-0000-000000000001', 300, 0, 0, '2025-01-15', 0, false, 0, false, false, false, false, false, false, '2025-12-31'),
 ('c0a70000-0000-0000-0000-000000000023', 'c0a70000-0000-0000-0000-000000000021', 'c0a70000-0000-0000-0000-000000000010', 'ET-0001', '2025-06-01', '2025-06-01', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03',
  'c0a70000-0000-0000-0000-000000000001', 0, 0, 0, '2025-06-10', 0, false, 1, false, false, false, false, false, false, NULL);
INSERT INTO crm.negociospropostas (propostaopcao, documento, id_cliente, datacriacao, datadevalidade, numero, usuariocriador, status)
VALUES ('c0a70000-0000-0000-0000-000000000022', 'c0a70000-0000-0000-0000-000000000020', 'c0a70000-0000-0000-0000-000000000001', '2025-01-10', '2025-02-10', '1',
        '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a05', 1);

INSERT INTO financas.contas (conta, codigo, nome) VALUES ('c0a70000-0000-0000-0000-000000000030', 'CXT', 'Caixa teste');
INSERT INTO financas.contratos (contrato, codigo, descricao, estabelecimento, conta, datainicial, cancelado, participante, perfilcontrato, tipocontrato,
    usa_aditivo, pedido_id, id_proposta)
VALUES ('c0a70000-0000-0000-0000-000000000031', 'CT-T1', 'Contrato de teste', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03', 'c0a70000-0000-0000-0000-000000000030',
        '2025-01-15', false, 'c0a70000-0000-0000-0000-000000000001', 'N', 1, true, 'c0a70000-0000-0000-0000-000000000020', 'c0a70000-0000-0000-0000-000000000022');
UPDATE crm.negocios SET id_contrato = 'c0a70000-0000-0000-0000-000000000031'
WHERE documento IN ('c0a70000-0000-0000-0000-000000000020', 'c0a70000-0000-0000-0000-000000000021');

INSERT INTO estoque.unidades (unidade, codigo, descricao) VALUES ('c0a70000-0000-0000-0000-000000000040', 'PCT', 'Peça');
INSERT INTO estoque.categoriasdeprodutos (categoriadeproduto, codigo, descricao, locacao, completarcodigoproduto)
VALUES ('c0a70000-0000-0000-0000-000000000046', 'ANDT', 'Andaimes (teste)', true, false);
INSERT INTO estoque.produtos (produto, codigo, especificacao, categoriadeproduto, unidadedemedida, precovenda, locacao, volume_pesobruto, valor_indenizacao)
VALUES ('c0a70000-0000-0000-0000-000000000041', 'AND-T', 'Andaime tubular teste', 'c0a70000-0000-0000-0000-000000000046', 'c0a70000-0000-0000-0000-000000000040',
        100, true, 12.5, 350);
INSERT INTO estoque.produtos (produto, codigo, especificacao, categoriadeproduto, unidadedemedida, precovenda, locacao)
VALUES ('c0a70000-0000-0000-0000-000000000047', 'AND-T2', 'Andaime tubular teste 2m', 'c0a70000-0000-0000-0000-000000000046', 'c0a70000-0000-0000-0000-000000000040',
        120, true);
INSERT INTO servicos.servicos (id, produto, servico, descricao, valor, geracobranca)
VALUES ('c0a70000-0000-0000-0000-000000000042', 'c0a70000-0000-0000-0000-000000000041', 'LOC-AND-T', 'Locação de andaime teste', 30, 1);
INSERT INTO estoque.locaisdeestoques (localdeestoque, codigo, nome, estabelecimento, expedicao, enderecodiferente, tipo)
VALUES ('c0a70000-0000-0000-0000-000000000043', 'PT', 'Pátio teste', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03', true, false, 0);
INSERT INTO ns.documentositens (documentoitem, id_documento_associado, linha_tipo, linha_object, object_codigo, object_descricao, object_quantidade, object_unidade,
    object_categoriaproduto)
VALUES ('c0a70000-0000-0000-0000-000000000044', 'c0a70000-0000-0000-0000-000000000022', 1, 'c0a70000-0000-0000-0000-000000000041', 'AND-T',
        'Andaime tubular teste', 10, 'c0a70000-0000-0000-0000-000000000040', 'c0a70000-0000-0000-0000-000000000046');
INSERT INTO crm.negociospropostasitenscontratos (propostaitemcontrato, id_documento, linha_id, item_id, item_quantidade, item_valorunitario, item_desconto,
    item_valor_total, id_documento_item)
VALUES ('c0a70000-0000-0000-0000-000000000045', 'c0a70000-0000-0000-0000-000000000020', 'c0a70000-0000-0000-0000-000000000044',
        'c0a70000-0000-0000-0000-000000000042', 10, 30, 0, 300, 'c0a70000-0000-0000-0000-000000000044');
INSERT INTO financas.itenscontratos (itemcontrato, contrato, codigo, quantidade, lastupdate, servico, id_item_faturamento, valor, cancelado, recorrente, processado)
SELECT ('c0a70000-0000-0000-0000-00000000005' || n)::uuid, 'c0a70000-0000-0000-0000-000000000031', 'IT-T' || n, 1, now(),
       'c0a70000-0000-0000-0000-000000000042', 'c0a70000-0000-0000-0000-000000000045', 30, false, true, false
FROM generate_series(1, 4) n;

INSERT INTO locacoes.documentosenvio (documentoenvio, codigo, contrato_id, dataenvio, datacobranca, lastupdate, ajudante_empresa, ajudante_cliente,
    inicio_hora, termino_hora, envio_efetivado)
VALUES ('c0a70000-0000-0000-0000-000000000060', 1, 'c0a70000-0000-0000-0000-000000000031', '2025-01-20', '2025-01-20', now(), 0, 0, '2025-01-20 08:00',
        '2025-01-20 09:00', true);
INSERT INTO locacoes.enviosprodutos (envioproduto, documentoenvio_id, produto_id, quantidade, data_envio, estoque_origem_id, documentoitem_id)
VALUES ('c0a70000-0000-0000-0000-000000000061', 'c0a70000-0000-0000-0000-000000000060', 'c0a70000-0000-0000-0000-000000000041', 12, '2025-01-20',
        'c0a70000-0000-0000-0000-000000000043', 'c0a70000-0000-0000-0000-000000000044');

INSERT INTO financas.titulos (id, numero, vencimento, valor, situacao, id_pessoa, sinal) VALUES
 ('c0a70000-0000-0000-0000-000000000070', 'TT-1', '2025-02-15', 120, 1, 'c0a70000-0000-0000-0000-000000000001', 0),
 ('c0a70000-0000-0000-0000-000000000071', 'TT-2', '2025-03-15', 120, 0, 'c0a70000-0000-0000-0000-000000000001', 0);
INSERT INTO ns.df_docfis (id, dataentradasaida, dataprevisao_entradasaida, emissao, situacao, numero, contrato, sinal, modelo, valor, cancelado, id_pessoa,
    id_estabelecimento) VALUES
 ('c0a70000-0000-0000-0000-000000000072', now(), now(), now(), 0, '-', 'c0a70000-0000-0000-0000-000000000031', 0, 'PRE', 120, false,
  'c0a70000-0000-0000-0000-000000000001', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03'),
 ('c0a70000-0000-0000-0000-000000000073', now(), now(), now(), 0, '-', 'c0a70000-0000-0000-0000-000000000031', 0, 'PRE', 120, false,
  'c0a70000-0000-0000-0000-000000000001', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03');
INSERT INTO ns.df_servicos (id_docfis, titulo, contrato) VALUES
 ('c0a70000-0000-0000-0000-000000000072', 'c0a70000-0000-0000-0000-000000000070', 'c0a70000-0000-0000-0000-000000000031'),
 ('c0a70000-0000-0000-0000-000000000073', 'c0a70000-0000-0000-0000-000000000071', 'c0a70000-0000-0000-0000-000000000031');

INSERT INTO servicos.objetosservicosbase (objetoservicobase, codigo, numero_serie, produto, estabelecimento)
VALUES ('c0a70000-0000-0000-0000-000000000080', 'EQT', 'SN-T01', 'c0a70000-0000-0000-0000-000000000041', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03');
-- IT-T1 holds its delivered asset.
INSERT INTO servicos.objetosservicos (objetoservico, produto, codigo, numero_serie, precocompra, objetoservicobase, data_cadastro, id_contrato, situacao)
VALUES ('c0a70000-0000-0000-0000-000000000083', 'c0a70000-0000-0000-0000-000000000041', 'EQT', 'SN-T01', 0, 'c0a70000-0000-0000-0000-000000000080', now(),
        'c0a70000-0000-0000-0000-000000000031', 0);
UPDATE financas.itenscontratos SET objetoservico_id = 'c0a70000-0000-0000-0000-000000000083' WHERE itemcontrato = 'c0a70000-0000-0000-0000-000000000051';
INSERT INTO servicos.ordensservicos_categorias (os_categoria, descricao, tipo) VALUES ('c0a70000-0000-0000-0000-000000000081', 'Retirada teste', 1);
INSERT INTO servicos.ordensservicos (ordemservico, numero, situacao, negocio_id, contrato_id, estabelecimento_id, os_categoria, cliente_id, tipoordemservico_id)
VALUES ('c0a70000-0000-0000-0000-000000000082', 'OST-1', 2, 'c0a70000-0000-0000-0000-000000000021', 'c0a70000-0000-0000-0000-000000000031',
        '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03', 'c0a70000-0000-0000-0000-000000000081',
        (SELECT participante FROM financas.contratos WHERE contrato = 'c0a70000-0000-0000-0000-000000000031'),
        (SELECT tipoordemservico FROM servicos.tiposordensservicos WHERE descricao = 'PADRAO'));
INSERT INTO servicos.ordensservicosobjetosservicos (ordemservico_id, produto_id, objetoservicobase_id, lastupdate, situacao_entregaretirada, complementado)
VALUES ('c0a70000-0000-0000-0000-000000000082', 'c0a70000-0000-0000-0000-000000000041', 'c0a70000-0000-0000-0000-000000000080', now(), 0, false);

INSERT INTO financas.tiposanexoscontratos (tipoanexocontrato, codigo, descricao, libera_envio, id_grupoempresarial)
VALUES ('c0a70000-0000-0000-0000-000000000090', 91, 'Contrato assinado (teste)', true, '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01');

