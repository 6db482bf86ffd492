-- Movimento of equipments between stock places (Processar moves them, Cancelar closes it), grupo de
-- estoque with its stock places, grupo de ativos por estabelecimento, and custo operacional.

-- ---------------------------------------------------------------------------------------------
-- Movimento (servicos.api_movimento*): situação 0 em aberto, 1 processado, 2 cancelado.
CREATE TYPE servicos.tp_api_movimento AS (movimento uuid, localdeestoque_origem uuid, localdeestoque_destino uuid,
    estabelecimento_origem uuid, estabelecimento_destino uuid);
CREATE TYPE servicos.tp_api_movimentochave AS (movimento uuid);
CREATE TYPE servicos.tp_api_movimentoitem AS (movimentoitem uuid, movimento uuid, produto uuid, objetoservicobase uuid);
CREATE TYPE servicos.tp_api_movimentoitemexcluir AS (movimentoitem uuid);

CREATE FUNCTION servicos.movimento_valida(p servicos.tp_api_movimento) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.estabelecimento_origem IS NULL THEN 'O estabelecimento de origem é obrigatório'
                WHEN p.estabelecimento_destino IS NULL THEN 'O estabelecimento de destino é obrigatório'
                WHEN p.localdeestoque_origem IS NULL THEN 'O Local de estoque origem é obrigatório'
                WHEN p.localdeestoque_destino IS NULL THEN 'O Local de estoque destino é obrigatório'
                WHEN p.localdeestoque_origem = p.localdeestoque_destino THEN 'O local de estoque de destino deve ser diferente do de origem'
                WHEN NOT EXISTS (SELECT 1 FROM estoque.locaisdeestoques WHERE localdeestoque = p.localdeestoque_origem
                                 AND estabelecimento = p.estabelecimento_origem)
                  OR NOT EXISTS (SELECT 1 FROM estoque.locaisdeestoques WHERE localdeestoque = p.localdeestoque_destino
                                 AND estabelecimento = p.estabelecimento_destino)
                THEN 'O local de estoque não pertence ao estabelecimento'
                WHEN EXISTS (SELECT 1 FROM servicos.movimentos WHERE movimento = p.movimento AND situacao <> 0)
                THEN 'O movimento não está em aberto' END
$$;

CREATE FUNCTION servicos.api_movimentonovo(p servicos.tp_api_movimento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.movimento := estoque.chave_nova(p.movimento);
    v_erro := servicos.movimento_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO servicos.movimentos (movimento, codigo, datahora_criacao, situacao, localdeestoque_origem, localdeestoque_destino,
                                     estabelecimento_origem, estabelecimento_destino)
    VALUES (p.movimento, (SELECT (coalesce(max(codigo::numeric), 0) + 1)::text FROM servicos.movimentos WHERE codigo ~ '^[0-9]{1,18}$'),
            now(), 0, p.localdeestoque_origem, p.localdeestoque_destino, p.estabelecimento_origem, p.estabelecimento_destino);
    RETURN ns.api_resultado_ok(p.movimento::text);
END $$;

CREATE FUNCTION servicos.api_movimentoalterar(p servicos.tp_api_movimento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.movimento_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF EXISTS (SELECT 1 FROM servicos.movimentos WHERE movimento = p.movimento AND localdeestoque_origem <> p.localdeestoque_origem)
       AND EXISTS (SELECT 1 FROM servicos.movimentositens WHERE movimento = p.movimento) THEN
        RETURN ns.api_resultado_erro('O local de estoque de origem não pode ser alterado em um movimento com equipamentos');
    END IF;
    UPDATE servicos.movimentos SET localdeestoque_origem = p.localdeestoque_origem, localdeestoque_destino = p.localdeestoque_destino,
           estabelecimento_origem = p.estabelecimento_origem, estabelecimento_destino = p.estabelecimento_destino
    WHERE movimento = p.movimento;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Movimento não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.movimento::text);
END $$;

CREATE FUNCTION servicos.api_movimentoexcluir(p servicos.tp_api_movimentochave) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.movimentos WHERE movimento = p.movimento AND situacao = 1) THEN
        RETURN ns.api_resultado_erro('Um movimento processado não pode ser excluído');
    END IF;
    DELETE FROM servicos.movimentositens WHERE movimento = p.movimento;
    DELETE FROM servicos.movimentos WHERE movimento = p.movimento;
    RETURN ns.api_resultado_ok(p.movimento::text);
END $$;

-- Processar: every equipment of the movement, still in the origin place, goes to the destination
-- place and establishment.
CREATE FUNCTION servicos.api_movimentoprocessar(p servicos.tp_api_movimentochave) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE m servicos.movimentos;
        v_fora text;
BEGIN
    SELECT * INTO m FROM servicos.movimentos WHERE movimento = p.movimento FOR UPDATE;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Movimento não encontrado'); END IF;
    IF m.situacao <> 0 THEN RETURN ns.api_resultado_erro('O movimento não está em aberto'); END IF;
    IF NOT EXISTS (SELECT 1 FROM servicos.movimentositens WHERE movimento = m.movimento) THEN
        RETURN ns.api_resultado_erro('O movimento não possui equipamentos');
    END IF;
    SELECT string_agg(coalesce(b.numero_serie, b.codigo), ', ') INTO v_fora
    FROM servicos.movimentositens mi JOIN servicos.objetosservicosbase b ON b.objetoservicobase = mi.objetoservicobase
    WHERE mi.movimento = m.movimento AND b.localdeestoque IS DISTINCT FROM m.localdeestoque_origem;
    IF v_fora IS NOT NULL THEN
        RETURN ns.api_resultado_erro('Equipamentos fora do local de estoque de origem: ' || v_fora);
    END IF;
    UPDATE servicos.objetosservicosbase b SET localdeestoque = m.localdeestoque_destino, estabelecimento = m.estabelecimento_destino
    FROM servicos.movimentositens mi WHERE mi.movimento = m.movimento AND mi.objetoservicobase = b.objetoservicobase;
    UPDATE servicos.movimentos SET situacao = 1 WHERE movimento = m.movimento;
    RETURN ns.api_resultado_ok(m.movimento::text);
END $$;

CREATE FUNCTION servicos.api_movimentocancelar(p servicos.tp_api_movimentochave) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE servicos.movimentos SET situacao = 2 WHERE movimento = p.movimento AND situacao = 0;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Somente um movimento em aberto pode ser cancelado'); END IF;
    RETURN ns.api_resultado_ok(p.movimento::text);
END $$;

CREATE FUNCTION servicos.movimentoitem_salva(p servicos.tp_api_movimentoitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_produto uuid;
BEGIN
    IF NOT EXISTS (SELECT 1 FROM servicos.movimentos WHERE movimento = p.movimento AND situacao = 0) THEN
        RETURN ns.api_resultado_erro('O movimento não está em aberto');
    END IF;
    IF p.objetoservicobase IS NULL THEN RETURN ns.api_resultado_erro('O Equipamento é obrigatório'); END IF;
    v_produto := (SELECT produto FROM servicos.objetosservicosbase WHERE objetoservicobase = p.objetoservicobase);
    IF p.produto IS NOT NULL AND v_produto IS DISTINCT FROM p.produto THEN
        RETURN ns.api_resultado_erro('O equipamento não é do produto informado');
    END IF;
    IF EXISTS (SELECT 1 FROM servicos.movimentositens WHERE movimento = p.movimento AND objetoservicobase = p.objetoservicobase
               AND movimentoitem <> p.movimentoitem) THEN
        RETURN ns.api_resultado_erro('Este equipamento já está inserido neste Movimento');
    END IF;
    UPDATE servicos.movimentositens SET produto = v_produto, objetoservicobase = p.objetoservicobase, lastupdate = now()
    WHERE movimentoitem = p.movimentoitem;
    IF NOT FOUND THEN
        INSERT INTO servicos.movimentositens (movimentoitem, movimento, lastupdate, produto, objetoservicobase)
        VALUES (p.movimentoitem, p.movimento, now(), v_produto, p.objetoservicobase);
    END IF;
    RETURN ns.api_resultado_ok(p.movimentoitem::text);
END $$;

CREATE FUNCTION servicos.api_movimentoitemnovo(p servicos.tp_api_movimentoitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    p.movimentoitem := estoque.chave_nova(p.movimentoitem);
    RETURN servicos.movimentoitem_salva(p);
END $$;

CREATE FUNCTION servicos.api_movimentoitemalterar(p servicos.tp_api_movimentoitem) RETURNS ns.api_resultado
LANGUAGE sql AS $$ SELECT servicos.movimentoitem_salva(p) $$;

CREATE FUNCTION servicos.api_movimentoitemexcluir(p servicos.tp_api_movimentoitemexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM servicos.movimentositens mi WHERE mi.movimentoitem = p.movimentoitem
        AND EXISTS (SELECT 1 FROM servicos.movimentos m WHERE m.movimento = mi.movimento AND m.situacao = 0);
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('O item não existe ou o movimento não está em aberto'); END IF;
    RETURN ns.api_resultado_ok(p.movimentoitem::text);
END $$;

-- ---------------------------------------------------------------------------------------------
-- Grupo de estoque and its stock places (one place in one group only, one place of each
-- establishment in a group).
CREATE VIEW locacoes.vw_locaisdeestoques AS
SELECT l.localdeestoque, l.codigo AS codigo_estoque, l.nome AS nome_estoque, l.estabelecimento, s.codigo AS codigo_estabelecimento,
       s.descricao AS nome_estabelecimento
FROM estoque.locaisdeestoques l JOIN ns.estabelecimentos s ON s.estabelecimento = l.estabelecimento;

CREATE VIEW locacoes.vw_gruposdeestoqueslocaisdeestoques AS
SELECT g.grupodeestoquelocaldeestoque, g.grupodeestoque, g.localdeestoque, l.codigo, l.nome AS descricao, l.estabelecimento,
       s.codigo AS codigo_estabelecimento, s.descricao AS nome_estabelecimento
FROM locacoes.gruposdeestoqueslocaisdeestoques g
JOIN estoque.locaisdeestoques l ON l.localdeestoque = g.localdeestoque
LEFT JOIN ns.estabelecimentos s ON s.estabelecimento = l.estabelecimento;

CREATE TYPE locacoes.tp_api_grupodeestoque AS (grupodeestoque uuid, codigo text, descricao text);
CREATE TYPE locacoes.tp_api_grupodeestoquelocaldeestoque AS (grupodeestoquelocaldeestoque uuid, grupodeestoque uuid, localdeestoque uuid);

CREATE FUNCTION locacoes.grupodeestoque_valida(p locacoes.tp_api_grupodeestoque) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN coalesce(p.codigo, '') = '' THEN 'O código é obrigatório'
                WHEN coalesce(p.descricao, '') = '' THEN 'A descrição é obrigatória'
                WHEN EXISTS (SELECT 1 FROM locacoes.gruposdeestoques WHERE codigo = p.codigo AND grupodeestoque <> p.grupodeestoque)
                THEN 'Já existe um grupo de estoque com o código ' || p.codigo END
$$;

CREATE FUNCTION locacoes.api_grupodeestoquenovo(p locacoes.tp_api_grupodeestoque) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.grupodeestoque := estoque.chave_nova(p.grupodeestoque);
    v_erro := locacoes.grupodeestoque_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO locacoes.gruposdeestoques (grupodeestoque, codigo, descricao) VALUES (p.grupodeestoque, p.codigo, p.descricao);
    RETURN ns.api_resultado_ok(p.grupodeestoque::text);
END $$;

CREATE FUNCTION locacoes.api_grupodeestoquealterar(p locacoes.tp_api_grupodeestoque) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := locacoes.grupodeestoque_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE locacoes.gruposdeestoques SET codigo = p.codigo, descricao = p.descricao WHERE grupodeestoque = p.grupodeestoque;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Grupo de estoque não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.grupodeestoque::text);
END $$;

CREATE FUNCTION locacoes.api_grupodeestoqueexcluir(p locacoes.tp_api_grupodeestoque) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.gruposdeestoqueslocaisdeestoques WHERE grupodeestoque = p.grupodeestoque;
    DELETE FROM locacoes.gruposdeestoques WHERE grupodeestoque = p.grupodeestoque;
    RETURN ns.api_resultado_ok(p.grupodeestoque::text);
END $$;

CREATE FUNCTION locacoes.api_grupodeestoquelocaldeestoquenovo(p locacoes.tp_api_grupodeestoquelocaldeestoque) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    p.grupodeestoquelocaldeestoque := estoque.chave_nova(p.grupodeestoquelocaldeestoque);
    IF p.localdeestoque IS NULL THEN RETURN ns.api_resultado_erro('O local de estoque é obrigatório'); END IF;
    IF EXISTS (SELECT 1 FROM locacoes.gruposdeestoqueslocaisdeestoques WHERE localdeestoque = p.localdeestoque) THEN
        RETURN ns.api_resultado_erro('O local de estoque já foi adicionado em um grupo e não pode ser utilizado novamente');
    END IF;
    IF EXISTS (SELECT 1 FROM locacoes.gruposdeestoqueslocaisdeestoques g
               JOIN estoque.locaisdeestoques l ON l.localdeestoque = g.localdeestoque
               JOIN estoque.locaisdeestoques n ON n.localdeestoque = p.localdeestoque AND n.estabelecimento = l.estabelecimento
               WHERE g.grupodeestoque = p.grupodeestoque) THEN
        RETURN ns.api_resultado_erro('Só é permitido adicionar um estoque de cada estabelecimento.');
    END IF;
    INSERT INTO locacoes.gruposdeestoqueslocaisdeestoques (grupodeestoquelocaldeestoque, grupodeestoque, localdeestoque)
    VALUES (p.grupodeestoquelocaldeestoque, p.grupodeestoque, p.localdeestoque);
    RETURN ns.api_resultado_ok(p.grupodeestoquelocaldeestoque::text);
END $$;

CREATE FUNCTION locacoes.api_grupodeestoquelocaldeestoqueexcluir(p locacoes.tp_api_grupodeestoquelocaldeestoque) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.gruposdeestoqueslocaisdeestoques WHERE grupodeestoquelocaldeestoque = p.grupodeestoquelocaldeestoque;
    RETURN ns.api_resultado_ok(p.grupodeestoquelocaldeestoque::text);
END $$;

-- ---------------------------------------------------------------------------------------------
-- Grupo de ativos por estabelecimento and its establishments.
CREATE TYPE locacoes.tp_api_grupo_ativo_estabelecimento AS (id uuid, codigo text, descricao text);
CREATE TYPE locacoes.tp_api_grupo_ativo_estabelecimento_item AS (id uuid, grupo_ativo_estabelecimento uuid, estabelecimento uuid);
CREATE TYPE locacoes.tp_api_grupo_ativo_estabelecimento_chave AS (id uuid);

CREATE FUNCTION locacoes.grupo_ativo_estabelecimento_salva(p locacoes.tp_api_grupo_ativo_estabelecimento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF coalesce(p.codigo, '') = '' THEN RETURN ns.api_resultado_erro('O código é obrigatório'); END IF;
    IF EXISTS (SELECT 1 FROM locacoes.grupo_ativos_estabelecimentos WHERE codigo = p.codigo AND id <> p.id) THEN
        RETURN ns.api_resultado_erro('Já existe um grupo com o código ' || p.codigo);
    END IF;
    UPDATE locacoes.grupo_ativos_estabelecimentos SET codigo = p.codigo, descricao = p.descricao WHERE id = p.id;
    IF NOT FOUND THEN
        INSERT INTO locacoes.grupo_ativos_estabelecimentos (id, codigo, descricao) VALUES (p.id, p.codigo, p.descricao);
    END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION locacoes.api_grupo_ativo_estabelecimento_novo(p locacoes.tp_api_grupo_ativo_estabelecimento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    p.id := estoque.chave_nova(p.id);
    RETURN locacoes.grupo_ativo_estabelecimento_salva(p);
END $$;

CREATE FUNCTION locacoes.api_grupo_ativo_estabelecimento_alterar(p locacoes.tp_api_grupo_ativo_estabelecimento) RETURNS ns.api_resultado
LANGUAGE sql AS $$ SELECT locacoes.grupo_ativo_estabelecimento_salva(p) $$;

CREATE FUNCTION locacoes.api_grupo_ativo_estabelecimento_excluir(p locacoes.tp_api_grupo_ativo_estabelecimento_chave) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.grupo_ativos_estabelecimentos_itens WHERE grupo_ativo_estabelecimento = p.id;
    DELETE FROM locacoes.grupo_ativos_estabelecimentos WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION locacoes.grupo_ativo_estabelecimento_item_salva(p locacoes.tp_api_grupo_ativo_estabelecimento_item) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF p.estabelecimento IS NULL THEN RETURN ns.api_resultado_erro('O estabelecimento é obrigatório'); END IF;
    IF EXISTS (SELECT 1 FROM locacoes.grupo_ativos_estabelecimentos_itens WHERE grupo_ativo_estabelecimento = p.grupo_ativo_estabelecimento
               AND estabelecimento = p.estabelecimento AND id <> p.id) THEN
        RETURN ns.api_resultado_erro('O estabelecimento já está no grupo');
    END IF;
    UPDATE locacoes.grupo_ativos_estabelecimentos_itens SET estabelecimento = p.estabelecimento, lastupdate = now() WHERE id = p.id;
    IF NOT FOUND THEN
        INSERT INTO locacoes.grupo_ativos_estabelecimentos_itens (id, grupo_ativo_estabelecimento, estabelecimento, lastupdate)
        VALUES (p.id, p.grupo_ativo_estabelecimento, p.estabelecimento, now());
    END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION locacoes.api_grupo_ativo_estabelecimento_item_novo(p locacoes.tp_api_grupo_ativo_estabelecimento_item) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    p.id := estoque.chave_nova(p.id);
    RETURN locacoes.grupo_ativo_estabelecimento_item_salva(p);
END $$;

CREATE FUNCTION locacoes.api_grupo_ativo_estabelecimento_item_alterar(p locacoes.tp_api_grupo_ativo_estabelecimento_item) RETURNS ns.api_resultado
LANGUAGE sql AS $$ SELECT locacoes.grupo_ativo_estabelecimento_item_salva(p) $$;

CREATE FUNCTION locacoes.api_grupo_ativo_estabelecimento_item_excluir(p locacoes.tp_api_grupo_ativo_estabelecimento_chave) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.grupo_ativos_estabelecimentos_itens WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

-- ---------------------------------------------------------------------------------------------
-- Custo operacional of an equipment (servicos.api_custooperacional*): situação 0 aberto, 1
-- encerrado; a new one without a number takes the next of its establishment.
CREATE TYPE servicos.tp_api_custooperacional AS (custooperacional uuid, estabelecimento uuid, numero text, descricao text,
    datareferencia timestamp, ordemservico uuid, situacao int4, objetoservicobase uuid, servicotecnico uuid, quantidade numeric, valor float8);
CREATE TYPE servicos.tp_api_custooperacionalexcluir AS (custooperacional uuid);

CREATE FUNCTION servicos.custooperacional_valida(p servicos.tp_api_custooperacional) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.estabelecimento IS NULL THEN 'O Estabelecimento é obrigatório'
                WHEN p.objetoservicobase IS NULL THEN 'O Ativo é obrigatório'
                WHEN coalesce(p.descricao, '') = '' THEN 'A descrição é obrigatória'
                WHEN coalesce(p.quantidade, 0) <= 0 THEN 'A quantidade não pode ser menor ou igual a 0'
                WHEN coalesce(p.valor, 0) <= 0 THEN 'O valor não pode ser menor ou igual a 0'
                WHEN EXISTS (SELECT 1 FROM servicos.custosoperacionais WHERE custooperacional = p.custooperacional AND situacao <> 0)
                THEN 'O custo operacional está encerrado' END
$$;

CREATE FUNCTION servicos.api_custooperacionalnovo(p servicos.tp_api_custooperacional) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.custooperacional := estoque.chave_nova(p.custooperacional);
    v_erro := servicos.custooperacional_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO servicos.custosoperacionais (custooperacional, estabelecimento, numero, descricao, datareferencia, ordemservico, situacao,
                                             objetoservicobase, servicotecnico, quantidade, valor, data)
    VALUES (p.custooperacional, p.estabelecimento,
            coalesce(nullif(p.numero, ''), (SELECT (coalesce(max(numero::numeric), 0) + 1)::text FROM servicos.custosoperacionais
                                            WHERE estabelecimento = p.estabelecimento AND numero ~ '^[0-9]{1,18}$')),
            p.descricao, coalesce(p.datareferencia, current_date), p.ordemservico, coalesce(p.situacao, 0), p.objetoservicobase,
            p.servicotecnico, p.quantidade, p.valor, now());
    RETURN ns.api_resultado_ok(p.custooperacional::text);
END $$;

CREATE FUNCTION servicos.api_custooperacionalalterar(p servicos.tp_api_custooperacional) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.custooperacional_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE servicos.custosoperacionais SET estabelecimento = p.estabelecimento, numero = coalesce(nullif(p.numero, ''), numero),
           descricao = p.descricao, datareferencia = coalesce(p.datareferencia, datareferencia), ordemservico = p.ordemservico,
           situacao = coalesce(p.situacao, situacao), objetoservicobase = p.objetoservicobase, servicotecnico = p.servicotecnico,
           quantidade = p.quantidade, valor = p.valor
    WHERE custooperacional = p.custooperacional;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Custo operacional não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.custooperacional::text);
END $$;

CREATE FUNCTION servicos.api_custooperacionalexcluir(p servicos.tp_api_custooperacionalexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.custosoperacionais WHERE custooperacional = p.custooperacional AND situacao <> 0) THEN
        RETURN ns.api_resultado_erro('O custo operacional está encerrado e não pode ser excluído');
    END IF;
    DELETE FROM servicos.custosoperacionais WHERE custooperacional = p.custooperacional;
    RETURN ns.api_resultado_ok(p.custooperacional::text);
END $$;
