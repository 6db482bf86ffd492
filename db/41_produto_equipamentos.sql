-- Equipamento (servicos.objetosservicosbase): the view the equipment screens read, its api
-- (with the product's attributes), manual unavailability, traceability, categoria de equipamento,
-- lançamento múltiplo (bulk entry then processing into equipments), the migration assistant of
-- products to rental, and the GED attachments (ns.anexosmodulos + ns.documentosged) that the
-- equipment's "Componentes" tab and the Pedido/Contrato screens use.

-- BaseAtivoEntity: the equipment with its product, place, current rental (client, patient,
-- contract, value, date, address) and its serial number split at the establishment's prefix.
CREATE VIEW servicos.vw_objetosservicosbase AS
SELECT b.objetoservicobase, b.tipo_id, b.grupoempresarial_id, b.produto, la.endereco_id, b.localdeestoque, b.codigo, b.numero_serie,
       b.precocompra, b.observacao, p.especificacao, coalesce(b.situacao, 4) AS situacao,
       CASE coalesce(b.situacao, 4) WHEN 4 THEN 'Disponível' WHEN 5 THEN 'Locado' WHEN 7 THEN 'Vendido' WHEN 8 THEN 'Inativo'
            WHEN 10 THEN 'Transporte' WHEN 11 THEN 'Triagem' WHEN 12 THEN 'Manutençao' WHEN 13 THEN 'Separado'
            WHEN 14 THEN 'Manualmente Indisponibilizado' END AS situacao_str,
       (SELECT count(*) FROM estoque.ra_itens ri WHERE ri.objetoservicobase = b.objetoservicobase)::int4 AS expedicao,
       la.pessoafisica_id, la.cliente_id AS detentor_id, b.id_conjunto_anexo,
       (SELECT s.id FROM servicos.servicos s WHERE s.produto = b.produto LIMIT 1) AS itemfaturamento,
       c.codigo AS contrato,
       (SELECT sum(ic.valor) FROM financas.itenscontratos ic
        WHERE ic.contrato = la.contrato_id AND ic.objetoservico_id = b.objetoservicobase AND NOT coalesce(ic.cancelado, false)) AS valor_locacao,
       la.data_cadastro AS data_saida,
       nullif(concat_ws(', ', e.logradouro, e.numero, e.bairro, e.cidade, e.uf), '') AS endereco,
       b.nota_fiscal, b.origem, b.data_aquisicao, b.estabelecimento,
       pre.prefixo AS prefixo_numero_serie, substr(b.numero_serie, length(coalesce(pre.prefixo, '')) + 1) AS sufixo_numero_serie,
       b.importacao_hash, coalesce(l.tipo, 0) AS tipo
FROM servicos.objetosservicosbase b
LEFT JOIN estoque.produtos p ON p.produto = b.produto
LEFT JOIN estoque.locaisdeestoques l ON l.localdeestoque = b.localdeestoque
LEFT JOIN LATERAL (SELECT x.* FROM locacoes.locacoesativos x WHERE x.objetoservicobase_id = b.objetoservicobase AND x.situacao = 0
                   ORDER BY x.data_cadastro DESC LIMIT 1) la ON true
LEFT JOIN financas.contratos c ON c.contrato = la.contrato_id
LEFT JOIN ns.enderecos e ON e.endereco = la.endereco_id
LEFT JOIN LATERAL (SELECT s.prefixo_num_serie AS prefixo FROM ns.estabelecimentos s
                   WHERE s.estabelecimento = b.estabelecimento AND coalesce(s.prefixo_num_serie, '') <> ''
                     AND b.numero_serie LIKE s.prefixo_num_serie || '%') pre ON true;

-- BaseAtivo*API. A new equipment gets the next numeric code, the asset category of its product's
-- category and the state Disponível (4).
CREATE TYPE servicos.tp_api_objetoservicobasenovo AS (objetoservicobase uuid, tipo_id uuid, grupoempresarial_id uuid, produto_id uuid,
    codigo text, numero_serie text, precocompra numeric, observacao text, atributos estoque.tp_api_ativoatributo[], id_conjunto_anexo uuid,
    data_aquisicao timestamp, origem text, nota_fiscal text, estabelecimento uuid, localdeestoque uuid, importacao_hash text);
CREATE TYPE servicos.tp_api_objetoservicobasealterar AS (objetoservicobase uuid, tipo_id uuid, grupoempresarial_id uuid, produto_id uuid,
    codigo text, numero_serie text, precocompra numeric, observacao text, atributos estoque.tp_api_ativoatributo[], situacao int4,
    data_aquisicao timestamp, origem text, nota_fiscal text, estabelecimento uuid, importacao_hash text, localdeestoque uuid);
CREATE TYPE servicos.tp_api_objetoservicobaseexcluir AS (objetoservicobase uuid);

CREATE FUNCTION servicos.objetoservicobase_valida(p_id uuid, p_produto uuid, p_estabelecimento uuid, p_localdeestoque uuid, p_numero_serie text)
RETURNS text LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p_produto IS NULL THEN 'O produto é obrigatório'
                WHEN p_estabelecimento IS NULL THEN 'O Estabelecimento é obrigatório'
                WHEN p_localdeestoque IS NULL THEN 'O Local de Estoque é obrigatório'
                WHEN NOT EXISTS (SELECT 1 FROM estoque.produtos WHERE produto = p_produto AND coalesce(controlaativolocacao, false))
                THEN 'O produto não controla equipamentos'
                WHEN NOT EXISTS (SELECT 1 FROM estoque.locaisdeestoques WHERE localdeestoque = p_localdeestoque AND estabelecimento = p_estabelecimento)
                THEN 'O local de estoque não pertence ao estabelecimento'
                WHEN coalesce(p_numero_serie, '') <> '' AND EXISTS (SELECT 1 FROM servicos.objetosservicosbase
                                                                    WHERE numero_serie = p_numero_serie AND objetoservicobase <> p_id)
                THEN 'Já existe um equipamento com o número de série ' || p_numero_serie END
$$;

CREATE FUNCTION servicos.objetoservicobase_proximocodigo() RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT (coalesce(max(codigo::numeric), 0) + 1)::text FROM servicos.objetosservicosbase WHERE codigo ~ '^[0-9]{1,18}$'
$$;

CREATE FUNCTION servicos.api_objetoservicobasenovo(p servicos.tp_api_objetoservicobasenovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := estoque.chave_nova(p.objetoservicobase);
        v_erro text := servicos.objetoservicobase_valida(v_id, p.produto_id, p.estabelecimento, p.localdeestoque, nullif(p.numero_serie, ''));
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO servicos.objetosservicosbase (objetoservicobase, codigo, numero_serie, produto, estabelecimento, localdeestoque, situacao,
                                              tipo_id, grupoempresarial_id, precocompra, observacao, data_aquisicao, origem, nota_fiscal,
                                              importacao_hash, id_conjunto_anexo)
    VALUES (v_id, coalesce(nullif(p.codigo, ''), servicos.objetoservicobase_proximocodigo()), nullif(p.numero_serie, ''), p.produto_id,
            p.estabelecimento, p.localdeestoque, 4,
            coalesce(p.tipo_id, (SELECT t.tipoobjetoservico FROM servicos.tiposobjetosservicos t
                                 JOIN estoque.produtos pr ON pr.categoriadeproduto = t.categoriadeproduto
                                 WHERE pr.produto = p.produto_id LIMIT 1)),
            p.grupoempresarial_id, coalesce(p.precocompra, 0), p.observacao, p.data_aquisicao, p.origem, p.nota_fiscal, p.importacao_hash,
            coalesce(p.id_conjunto_anexo, gen_random_uuid()));
    PERFORM estoque.ativoatributos_salva(v_id, p.atributos);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_objetoservicobasealterar(p servicos.tp_api_objetoservicobasealterar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.objetoservicobase_valida(p.objetoservicobase, p.produto_id, p.estabelecimento, p.localdeestoque,
                                                         nullif(p.numero_serie, ''));
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE servicos.objetosservicosbase SET codigo = coalesce(nullif(p.codigo, ''), codigo), numero_serie = nullif(p.numero_serie, ''),
           produto = p.produto_id, estabelecimento = p.estabelecimento, localdeestoque = p.localdeestoque,
           situacao = coalesce(p.situacao, situacao), tipo_id = coalesce(p.tipo_id, tipo_id), grupoempresarial_id = p.grupoempresarial_id,
           precocompra = coalesce(p.precocompra, 0), observacao = p.observacao, data_aquisicao = p.data_aquisicao, origem = p.origem,
           nota_fiscal = p.nota_fiscal, importacao_hash = p.importacao_hash
    WHERE objetoservicobase = p.objetoservicobase;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Equipamento não encontrado'); END IF;
    PERFORM estoque.ativoatributos_salva(p.objetoservicobase, p.atributos);
    RETURN ns.api_resultado_ok(p.objetoservicobase::text);
END $$;

CREATE FUNCTION servicos.api_objetoservicobaseexcluir(p servicos.tp_api_objetoservicobaseexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_anexos uuid := (SELECT id_conjunto_anexo FROM servicos.objetosservicosbase WHERE objetoservicobase = p.objetoservicobase);
BEGIN
    IF EXISTS (SELECT 1 FROM locacoes.locacoesativos WHERE objetoservicobase_id = p.objetoservicobase) THEN
        RETURN ns.api_resultado_erro('O equipamento possui locações e não pode ser excluído');
    END IF;
    IF EXISTS (SELECT 1 FROM servicos.movimentositens WHERE objetoservicobase = p.objetoservicobase) THEN
        RETURN ns.api_resultado_erro('O equipamento possui movimentos e não pode ser excluído');
    END IF;
    DELETE FROM estoque.ativos_atributos WHERE objetoservico = p.objetoservicobase;
    WITH a AS (DELETE FROM ns.anexosmodulos WHERE id_modulodoanexo = v_anexos RETURNING documentoged)
    DELETE FROM ns.documentosged WHERE documentoged IN (SELECT documentoged FROM a);
    DELETE FROM servicos.objetosservicosbase WHERE objetoservicobase = p.objetoservicobase;
    RETURN ns.api_resultado_ok(p.objetoservicobase::text);
END $$;

-- "Inativar Equipamento" / "Tornar Disponível": an available equipment is made unavailable by
-- hand (14), and back.
CREATE TYPE locacoes.tp_alterar_inativacao_manual_ativo_locacoes AS (objetoservicobase uuid, inativar bool);

CREATE FUNCTION locacoes.alterar_inativacao_manual_ativo_locacoes(p locacoes.tp_alterar_inativacao_manual_ativo_locacoes)
RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    IF p.inativar THEN
        UPDATE servicos.objetosservicosbase SET situacao = 14 WHERE objetoservicobase = p.objetoservicobase AND coalesce(situacao, 4) = 4;
        IF NOT FOUND THEN RETURN ns.api_resultado_erro('Somente um equipamento disponível pode ser inativado'); END IF;
    ELSE
        UPDATE servicos.objetosservicosbase SET situacao = 4 WHERE objetoservicobase = p.objetoservicobase AND situacao = 14;
        IF NOT FOUND THEN RETURN ns.api_resultado_erro('O equipamento não foi indisponibilizado manualmente'); END IF;
    END IF;
    RETURN ns.api_resultado_ok(p.objetoservicobase::text);
END $$;

-- RastreabilidadeEntity: where an equipment has been, from its registration (in the origin of its
-- first processed movement, else where it is), its processed movements and its rentals.
CREATE VIEW locacoes.vw_rastreabilidade_de_equipamento AS
SELECT t.id, t.data, b.objetoservicobase, b.codigo, p.especificacao, b.numero_serie, t.local
FROM (SELECT b.objetoservicobase AS id, b.data_cadastro AS data, b.objetoservicobase,
             'Cadastro: ' || coalesce((SELECT lo.nome FROM servicos.movimentositens mi
                                       JOIN servicos.movimentos m ON m.movimento = mi.movimento AND m.situacao = 1
                                       JOIN estoque.locaisdeestoques lo ON lo.localdeestoque = m.localdeestoque_origem
                                       WHERE mi.objetoservicobase = b.objetoservicobase ORDER BY m.datahora_criacao LIMIT 1),
                                      l.nome, '') AS local
      FROM servicos.objetosservicosbase b LEFT JOIN estoque.locaisdeestoques l ON l.localdeestoque = b.localdeestoque
      UNION ALL
      SELECT mi.movimentoitem, m.datahora_criacao, mi.objetoservicobase,
             'Movimento ' || coalesce(m.codigo, '') || ': ' || coalesce(lo.nome, '') || ' -> ' || coalesce(ld.nome, '')
      FROM servicos.movimentositens mi
      JOIN servicos.movimentos m ON m.movimento = mi.movimento AND m.situacao = 1
      LEFT JOIN estoque.locaisdeestoques lo ON lo.localdeestoque = m.localdeestoque_origem
      LEFT JOIN estoque.locaisdeestoques ld ON ld.localdeestoque = m.localdeestoque_destino
      WHERE mi.objetoservicobase IS NOT NULL
      UNION ALL
      SELECT la.locacaoativo, la.data_cadastro, la.objetoservicobase_id, 'Locação: ' || coalesce(pe.nome, '')
      FROM locacoes.locacoesativos la LEFT JOIN ns.pessoas pe ON pe.id = la.cliente_id) t
JOIN servicos.objetosservicosbase b ON b.objetoservicobase = t.objetoservicobase
LEFT JOIN estoque.produtos p ON p.produto = b.produto;

-- ---------------------------------------------------------------------------------------------
-- Categoria de equipamento (servicos.tiposobjetosservicos, CategoriaAtivo*API).
CREATE TYPE servicos.tp_api_categoriaativo AS (idcategoriaativo uuid, codigo text, descricao text, bloqueado bool, integradocomcontabil int4,
    tipo int4, usamodelo bool, usagarantia bool, usanumeroserie bool, categoriaativo_pai uuid);
CREATE TYPE servicos.tp_api_categoriaativoexcluir AS (idcategoriaativo uuid);

CREATE FUNCTION servicos.categoriaativo_valida(p servicos.tp_api_categoriaativo) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.categoriaativo_pai = p.idcategoriaativo THEN 'Não é permitido cadastrar uma categoria como pai dela mesma'
                WHEN EXISTS (SELECT 1 FROM servicos.tiposobjetosservicos WHERE codigo = p.codigo AND tipoobjetoservico <> p.idcategoriaativo)
                THEN 'Já existe uma categoria de equipamento com o código ' || p.codigo END
$$;

CREATE FUNCTION servicos.api_categoriaativonovo(p servicos.tp_api_categoriaativo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.idcategoriaativo := estoque.chave_nova(p.idcategoriaativo);
    v_erro := servicos.categoriaativo_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO servicos.tiposobjetosservicos (tipoobjetoservico, codigo, descricao, bloqueado, integradocomcontabil, tipo, usamodelo,
                                              usagarantia, usanumeroserie, tipoobjetoservico_pai)
    VALUES (p.idcategoriaativo, p.codigo, p.descricao, coalesce(p.bloqueado, false), coalesce(p.integradocomcontabil, 0), coalesce(p.tipo, 0),
            coalesce(p.usamodelo, false), coalesce(p.usagarantia, false), coalesce(p.usanumeroserie, false), p.categoriaativo_pai);
    RETURN ns.api_resultado_ok(p.idcategoriaativo::text);
END $$;

CREATE FUNCTION servicos.api_categoriaativoalterar(p servicos.tp_api_categoriaativo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.categoriaativo_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE servicos.tiposobjetosservicos SET codigo = p.codigo, descricao = p.descricao, bloqueado = coalesce(p.bloqueado, false),
           integradocomcontabil = coalesce(p.integradocomcontabil, 0), tipo = coalesce(p.tipo, 0), usamodelo = coalesce(p.usamodelo, false),
           usagarantia = coalesce(p.usagarantia, false), usanumeroserie = coalesce(p.usanumeroserie, false),
           tipoobjetoservico_pai = p.categoriaativo_pai
    WHERE tipoobjetoservico = p.idcategoriaativo;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Categoria de equipamento não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.idcategoriaativo::text);
END $$;

CREATE FUNCTION servicos.api_categoriaativoexcluir(p servicos.tp_api_categoriaativoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.tiposobjetosservicos WHERE tipoobjetoservico_pai = p.idcategoriaativo) THEN
        RETURN ns.api_resultado_erro('A categoria possui subcategorias e não pode ser excluída');
    END IF;
    IF EXISTS (SELECT 1 FROM servicos.objetosservicosbase WHERE tipo_id = p.idcategoriaativo) THEN
        RETURN ns.api_resultado_erro('A categoria possui equipamentos e não pode ser excluída');
    END IF;
    DELETE FROM servicos.tiposobjetosservicos WHERE tipoobjetoservico = p.idcategoriaativo;
    RETURN ns.api_resultado_ok(p.idcategoriaativo::text);
END $$;

-- ---------------------------------------------------------------------------------------------
-- Lançamento múltiplo de equipamento (locacoes.api_lancamentomultiploativo*): the data shared by
-- the equipments, their attributes (kept under the entry's key) and one serial number per item;
-- Processar creates one equipment per item.
CREATE TYPE locacoes.tp_api_lancamentomultiploativo AS (id uuid, tipo_id uuid, grupoempresarial_id uuid, produto uuid, precocompra numeric,
    observacao text, data_aquisicao timestamp, origem text, nota_fiscal text, estabelecimento uuid, localdeestoque uuid,
    atributos estoque.tp_api_ativoatributo[], quantidadeitens int4);
CREATE TYPE locacoes.tp_api_lancamentomultiploativoexcluir AS (id uuid);
CREATE TYPE locacoes.tp_api_lancamentomultiploativoitem AS (id uuid, numero_serie text, lancamentomultiploativo uuid);

CREATE FUNCTION locacoes.lancamentomultiploativo_valida(p locacoes.tp_api_lancamentomultiploativo) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN coalesce(p.quantidadeitens, 0) <= 0 THEN 'A quantidade de itens deve ser maior que 0'
                WHEN EXISTS (SELECT 1 FROM locacoes.lancamentomultiploativos WHERE id = p.id AND processado)
                THEN 'O lançamento já foi processado'
                ELSE servicos.objetoservicobase_valida(p.id, p.produto, p.estabelecimento, p.localdeestoque, NULL) END
$$;

CREATE FUNCTION locacoes.api_lancamentomultiploativonovo(p locacoes.tp_api_lancamentomultiploativo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.id := estoque.chave_nova(p.id);
    v_erro := locacoes.lancamentomultiploativo_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO locacoes.lancamentomultiploativos (id, tipo_id, grupoempresarial_id, produto, localdeestoque, observacao, quantidadeitens,
                                                   nota_fiscal, origem, data_aquisicao, precocompra, estabelecimento, processado, lastupdate)
    VALUES (p.id, p.tipo_id, p.grupoempresarial_id, p.produto, p.localdeestoque, p.observacao, p.quantidadeitens, p.nota_fiscal, p.origem,
            p.data_aquisicao, coalesce(p.precocompra, 0), p.estabelecimento, false, now());
    PERFORM estoque.ativoatributos_salva(p.id, p.atributos);
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION locacoes.api_lancamentomultiploativoalterar(p locacoes.tp_api_lancamentomultiploativo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := locacoes.lancamentomultiploativo_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE locacoes.lancamentomultiploativos SET tipo_id = p.tipo_id, grupoempresarial_id = p.grupoempresarial_id, produto = p.produto,
           localdeestoque = p.localdeestoque, observacao = p.observacao, quantidadeitens = p.quantidadeitens, nota_fiscal = p.nota_fiscal,
           origem = p.origem, data_aquisicao = p.data_aquisicao, precocompra = coalesce(p.precocompra, 0), estabelecimento = p.estabelecimento,
           lastupdate = now()
    WHERE id = p.id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Lançamento não encontrado'); END IF;
    PERFORM estoque.ativoatributos_salva(p.id, p.atributos);
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION locacoes.api_lancamentomultiploativoexcluir(p locacoes.tp_api_lancamentomultiploativoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM locacoes.lancamentomultiploativos WHERE id = p.id AND processado) THEN
        RETURN ns.api_resultado_erro('O lançamento já foi processado e não pode ser excluído');
    END IF;
    DELETE FROM locacoes.lancamentomultiploativositens WHERE lancamentomultiploativo = p.id;
    DELETE FROM estoque.ativos_atributos WHERE objetoservico = p.id;
    DELETE FROM locacoes.lancamentomultiploativos WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION locacoes.lancamentomultiploativoitem_salva(p locacoes.tp_api_lancamentomultiploativoitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF coalesce(p.numero_serie, '') = '' THEN RETURN ns.api_resultado_erro('O número de série é obrigatório'); END IF;
    IF NOT EXISTS (SELECT 1 FROM locacoes.lancamentomultiploativos WHERE id = p.lancamentomultiploativo AND NOT processado) THEN
        RETURN ns.api_resultado_erro('O lançamento não existe ou já foi processado');
    END IF;
    IF EXISTS (SELECT 1 FROM locacoes.lancamentomultiploativositens WHERE lancamentomultiploativo = p.lancamentomultiploativo
               AND numero_serie = p.numero_serie AND id <> p.id)
       OR EXISTS (SELECT 1 FROM servicos.objetosservicosbase WHERE numero_serie = p.numero_serie) THEN
        RETURN ns.api_resultado_erro('Já existe um equipamento com o número de série ' || p.numero_serie);
    END IF;
    UPDATE locacoes.lancamentomultiploativositens SET numero_serie = p.numero_serie WHERE id = p.id;
    IF NOT FOUND THEN
        INSERT INTO locacoes.lancamentomultiploativositens (id, numero_serie, lancamentomultiploativo)
        VALUES (p.id, p.numero_serie, p.lancamentomultiploativo);
    END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION locacoes.api_lancamentomultiploativoitemnovo(p locacoes.tp_api_lancamentomultiploativoitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    p.id := estoque.chave_nova(p.id);
    RETURN locacoes.lancamentomultiploativoitem_salva(p);
END $$;

CREATE FUNCTION locacoes.api_lancamentomultiploativoitemalterar(p locacoes.tp_api_lancamentomultiploativoitem) RETURNS ns.api_resultado
LANGUAGE sql AS $$ SELECT locacoes.lancamentomultiploativoitem_salva(p) $$;

CREATE FUNCTION locacoes.api_lancamentomultiploativoitemexcluir(p locacoes.tp_api_lancamentomultiploativoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.lancamentomultiploativositens i WHERE i.id = p.id
        AND NOT EXISTS (SELECT 1 FROM locacoes.lancamentomultiploativos l WHERE l.id = i.lancamentomultiploativo AND l.processado);
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('O item não existe ou o lançamento já foi processado'); END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION locacoes.api_lancamentomultiploativoprocessar(p locacoes.tp_api_lancamentomultiploativoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE l locacoes.lancamentomultiploativos;
        i locacoes.lancamentomultiploativositens;
        v_itens int;
        v_erro text;
        v_resultado ns.api_resultado;
        v_atributos estoque.tp_api_ativoatributo[];
BEGIN
    SELECT * INTO l FROM locacoes.lancamentomultiploativos WHERE id = p.id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Lançamento não encontrado'); END IF;
    IF l.processado THEN RETURN ns.api_resultado_erro('O lançamento já foi processado'); END IF;
    v_itens := (SELECT count(*) FROM locacoes.lancamentomultiploativositens WHERE lancamentomultiploativo = l.id);
    IF v_itens <> l.quantidadeitens THEN
        RETURN ns.api_resultado_erro(format('A quantidade de números de série informados (%s) difere da quantidade de itens do lançamento (%s)',
                                            v_itens, l.quantidadeitens));
    END IF;
    v_erro := servicos.objetoservicobase_valida(l.id, l.produto, l.estabelecimento, l.localdeestoque, NULL);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    FOR i IN SELECT * FROM locacoes.lancamentomultiploativositens WHERE lancamentomultiploativo = l.id ORDER BY numero_serie LOOP
        v_atributos := ARRAY(SELECT ROW(NULL, NULL, a.id_atributo, a.id_componente, a.afirmacao)::estoque.tp_api_ativoatributo
                             FROM estoque.ativos_atributos a WHERE a.objetoservico = l.id);
        v_resultado := servicos.api_objetoservicobasenovo(ROW(NULL, l.tipo_id, l.grupoempresarial_id, l.produto, NULL, i.numero_serie,
                           l.precocompra, l.observacao, v_atributos, NULL, l.data_aquisicao, l.origem, l.nota_fiscal, l.estabelecimento,
                           l.localdeestoque, NULL)::servicos.tp_api_objetoservicobasenovo);
        IF v_resultado.mensagem->>'Codigo' = 'ERRO' THEN
            RAISE EXCEPTION USING MESSAGE = (v_resultado.mensagem->>'Mensagem') || ' (' || i.numero_serie || ')', ERRCODE = 'P0001';
        END IF;
    END LOOP;
    UPDATE locacoes.lancamentomultiploativos SET processado = true, lastupdate = now() WHERE id = l.id;
    RETURN ns.api_resultado_ok(v_itens::text);
EXCEPTION WHEN raise_exception THEN
    RETURN ns.api_resultado_erro(SQLERRM);
END $$;

-- ---------------------------------------------------------------------------------------------
-- Assistente de Migração: the products of the chosen categories not yet used in rental (prévia,
-- Mensagem holding {total_categorias, total_produtos, produtos[]}), and their migration: they and
-- their categories become rental ones, get their stock item and the sharing sets of their group.
CREATE FUNCTION locacoes.migracaoprodutoslocacao_produtos(p_categorias uuid[]) RETURNS TABLE(produto uuid, codigo text, especificacao text,
    categoriadeproduto uuid, categoria text)
LANGUAGE sql STABLE AS $$
    SELECT p.produto, p.codigo, p.especificacao, c.categoriadeproduto, c.codigo || ' - ' || c.descricao
    FROM estoque.produtos p JOIN estoque.categoriasdeprodutos c ON c.categoriadeproduto = p.categoriadeproduto
    WHERE c.categoriadeproduto = ANY (p_categorias) AND NOT p.locacao
    ORDER BY p.codigo
$$;

CREATE FUNCTION locacoes.api_migracaoprodutoslocacaoprevia(p_categorias uuid[]) RETURNS ns.api_resultado
LANGUAGE sql STABLE AS $$
    SELECT ns.api_resultado_ok(json_build_object(
        'total_categorias', (SELECT count(DISTINCT x.categoriadeproduto) FROM locacoes.migracaoprodutoslocacao_produtos(p_categorias) x),
        'total_produtos', (SELECT count(*) FROM locacoes.migracaoprodutoslocacao_produtos(p_categorias)),
        'produtos', (SELECT coalesce(json_agg(x), '[]') FROM locacoes.migracaoprodutoslocacao_produtos(p_categorias) x))::text)
$$;

CREATE FUNCTION locacoes.api_migracaoprodutoslocacaoexecutar(p_categorias uuid[]) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_produtos uuid[] := ARRAY(SELECT produto FROM locacoes.migracaoprodutoslocacao_produtos(p_categorias));
BEGIN
    IF coalesce(array_length(v_produtos, 1), 0) = 0 THEN
        RETURN ns.api_resultado_erro('Não existem produtos para migrar nas categorias selecionadas.');
    END IF;
    WITH RECURSIVE acima AS (SELECT categoriadeproduto, categoriasuperior FROM estoque.categoriasdeprodutos WHERE categoriadeproduto = ANY (p_categorias)
                             UNION SELECT c.categoriadeproduto, c.categoriasuperior FROM estoque.categoriasdeprodutos c
                                   JOIN acima a ON c.categoriadeproduto = a.categoriasuperior)
    UPDATE estoque.categoriasdeprodutos SET locacao = true WHERE categoriadeproduto IN (SELECT categoriadeproduto FROM acima);
    UPDATE estoque.produtos SET locacao = true WHERE produto = ANY (v_produtos);
    INSERT INTO estoque.itens (produto) SELECT x FROM unnest(v_produtos) x WHERE NOT EXISTS (SELECT 1 FROM estoque.itens i WHERE i.produto = x);
    INSERT INTO ns.conjuntosprodutos (conjunto, registro)
    SELECT DISTINCT cj.conjunto, p.produto
    FROM estoque.produtos p
    JOIN estoque.categoriasdeprodutos c ON c.categoriadeproduto = p.categoriadeproduto
    JOIN ns.empresas e ON e.grupoempresarial = c.id_grupo_empresarial
    JOIN ns.estabelecimentos s ON s.empresa = e.empresa
    JOIN ns.estabelecimentosconjuntos ec ON ec.estabelecimento = s.estabelecimento
    JOIN ns.conjuntos cj ON cj.conjunto = ec.conjunto AND cj.cadastro = 0
    WHERE p.produto = ANY (v_produtos)
      AND NOT EXISTS (SELECT 1 FROM ns.conjuntosprodutos x WHERE x.conjunto = cj.conjunto AND x.registro = p.produto);
    RETURN ns.api_resultado_ok(array_length(v_produtos, 1)::text);
END $$;

-- ---------------------------------------------------------------------------------------------
-- GED attachments: a file kept in ns.documentosged and linked to a register's attachment set
-- (ns.anexosmodulos: module and the register's key). AnexoViewEdit calls ns.api_anexomodulonovo
-- with parameters; AnexoNovoAPI / AnexoExcluirAPI go through the composite api.
CREATE FUNCTION ns.api_anexomodulonovo(p_anexomodulo uuid, p_arquivo text, p_modulo int4, p_id_modulodoanexo uuid, p_documento bytea)
RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_id uuid := estoque.chave_nova(p_anexomodulo);
        v_documento uuid := gen_random_uuid();
BEGIN
    IF p_id_modulodoanexo IS NULL OR p_documento IS NULL THEN
        RETURN ns.api_resultado_erro('O arquivo e o registro do anexo precisam ser informados');
    END IF;
    INSERT INTO ns.documentosged (documentoged, data, created_at, lastupdate, nome, versao, uuidarquivo, mimetype, documento)
    VALUES (v_documento, now(), now(), now(), p_arquivo, 1, v_documento::text, 'application/octet-stream', p_documento);
    INSERT INTO ns.anexosmodulos (anexomodulo, arquivo, descricao, modulodoanexo, id_modulodoanexo, documentoged, lastupdate)
    VALUES (v_id, p_arquivo, p_arquivo, coalesce(p_modulo, 0), p_id_modulodoanexo, v_documento, now());
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE TYPE ns.tp_api_anexonovo AS (anexomodulo uuid, arquivo text, modulo int4, id_modulodoanexo uuid, documento bytea);
CREATE TYPE ns.tp_api_anexomoduloexcluir_v2 AS (anexomodulo uuid, deleted_by text);

CREATE FUNCTION ns.api_anexonovo(p ns.tp_api_anexonovo) RETURNS ns.api_resultado
LANGUAGE sql AS $$ SELECT ns.api_anexomodulonovo(p.anexomodulo, p.arquivo, p.modulo, p.id_modulodoanexo, p.documento) $$;

CREATE FUNCTION ns.api_anexomoduloexcluir_v2(p ns.tp_api_anexomoduloexcluir_v2) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_documento uuid;
BEGIN
    DELETE FROM ns.anexosmodulos WHERE anexomodulo = p.anexomodulo RETURNING documentoged INTO v_documento;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Anexo não encontrado'); END IF;
    DELETE FROM ns.documentosged d WHERE d.documentoged = v_documento
        AND NOT EXISTS (SELECT 1 FROM ns.anexosmodulos a WHERE a.documentoged = d.documentoged);
    RETURN ns.api_resultado_ok(p.anexomodulo::text);
END $$;
