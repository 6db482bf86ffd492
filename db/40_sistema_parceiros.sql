-- Parceiros: Responsável Financeiro (clients in ns.pessoas, visible through the sets of
-- ns.conjuntosclientes while clienteativado = 1), its contacts, phones and business areas,
-- Pessoa Física and its categories, the generation of one from the other, and the LGPD field
-- colours the Pessoa Física screen reads.

-- ContatoAPI: a contact of a pessoa; the name is the first name and surname. Only one contact of a
-- pessoa is the main one.
CREATE TYPE ns.tp_api_contato AS (id uuid, idpessoa uuid, nome text, primeironome text, sobrenome text, email text, cargo text,
    sexo int4, observacao text, datanascimento timestamp, idpessoafisica uuid, principal bool);
CREATE TYPE ns.tp_api_contatoexcluir AS (id uuid);

CREATE FUNCTION ns.api_contato(p ns.tp_api_contato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.id, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    IF p.principal THEN
        UPDATE ns.contatos SET principal = false WHERE id_pessoa = p.idpessoa AND id <> v_id;
    END IF;
    INSERT INTO ns.contatos AS c (id, id_pessoa, id_pessoafisica, nome, nascimento, cargo, sexomasculino, observacao, email,
                                  primeironome, sobrenome, principal)
    VALUES (v_id, p.idpessoa, p.idpessoafisica, coalesce(nullif(concat_ws(' ', p.primeironome, p.sobrenome), ''), p.nome),
            p.datanascimento, p.cargo, p.sexo = 0, p.observacao, p.email, p.primeironome, p.sobrenome, coalesce(p.principal, false))
    ON CONFLICT (id) DO UPDATE SET
        id_pessoa = excluded.id_pessoa, id_pessoafisica = excluded.id_pessoafisica, nome = excluded.nome, nascimento = excluded.nascimento,
        cargo = excluded.cargo, sexomasculino = excluded.sexomasculino, observacao = excluded.observacao, email = excluded.email,
        primeironome = excluded.primeironome, sobrenome = excluded.sobrenome, principal = excluded.principal;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_contatoexcluir(p ns.tp_api_contatoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM ns.telefones WHERE contato = p.id;
    DELETE FROM ns.contatos WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

-- TelefoneAPI: a phone of a pessoa, contact or pessoa física; chavetel is the number's key (DDI,
-- DDD and number, digits only); a pessoa física's phones are numbered in order of importance.
CREATE TYPE ns.tp_api_telefone AS (id uuid, idpessoa uuid, idcontato uuid, ddi text, ddd text, chavetel text, numero text, ramal text,
    descricao text, tipo int4, ordempessoafisica int4, idpessoafisica uuid);
CREATE TYPE ns.tp_api_telefoneexcluir AS (id uuid);

CREATE FUNCTION ns.api_telefone(p ns.tp_api_telefone) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.id, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    INSERT INTO ns.telefones AS t (id, id_pessoa, id_pessoafisica, contato, ddi, ddd, telefone, chavetel, ramal, descricao, tptelefone,
                                   ordemimportancia)
    VALUES (v_id, p.idpessoa, p.idpessoafisica, p.idcontato, p.ddi, p.ddd, p.numero,
            coalesce(p.chavetel, regexp_replace(concat(p.ddi, p.ddd, p.numero), '[^0-9]', '', 'g')), p.ramal, p.descricao, p.tipo,
            coalesce(p.ordempessoafisica, CASE WHEN p.idpessoafisica IS NOT NULL THEN
                (SELECT coalesce(max(ordemimportancia), 0) + 1 FROM ns.telefones WHERE id_pessoafisica = p.idpessoafisica) END))
    ON CONFLICT (id) DO UPDATE SET
        id_pessoa = excluded.id_pessoa, id_pessoafisica = excluded.id_pessoafisica, contato = excluded.contato, ddi = excluded.ddi,
        ddd = excluded.ddd, telefone = excluded.telefone, chavetel = excluded.chavetel, ramal = excluded.ramal,
        descricao = excluded.descricao, tptelefone = excluded.tptelefone, ordemimportancia = coalesce(p.ordempessoafisica, t.ordemimportancia);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_telefoneexcluir(p ns.tp_api_telefoneexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM ns.telefones WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

-- Next code of a register numbered by a text code (the largest numeric code plus one).
CREATE FUNCTION ns.proximo_codigo(p_codigos text[]) RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT (coalesce(max(c::numeric), 0) + 1)::text FROM unnest(p_codigos) c WHERE c ~ '^[0-9]{1,18}$'
$$;

-- Cliente*API (Responsável Financeiro). The document is kept in cnpj (chavecnpj for a CNPJ, cpf
-- for a CPF); the code is the one sent or the next number. Mensagem of novo is the new id.
CREATE TYPE ns.tp_api_cliente AS (cliente text, codigo text, nome text, nomefantasia text, qualificacao int4, identidade text,
    documento text, orgaoemissor text, inscricaoestadual text, inscricaomunicipal text, email text, observacao text,
    entidadecompartilhadora ns.tp_entidadecompartilhadora[], enderecoprincipal ns.tp_api_endereco_v2,
    enderecoentrega ns.tp_api_endereco_v2, enderecocobranca ns.tp_api_endereco_v2, mensagem_de_alerta text,
    confirmacao_email text, tiponegocio text, nascimento timestamp);
CREATE TYPE ns.tp_api_clienteexcluir AS (cliente text, entidadecompartilhadora ns.tp_entidadecompartilhadora[]);

-- Saves the client's addresses that were filled in, each with its slot's type: principal (0, the
-- default one), entrega (1), cobranca (2).
CREATE FUNCTION ns.cliente_salva_enderecos(p ns.tp_api_cliente, p_id uuid) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE e ns.tp_api_endereco_v2;
BEGIN
    FOR i IN 0..2 LOOP
        e := (ARRAY[p.enderecoprincipal, p.enderecoentrega, p.enderecocobranca])[i + 1];
        IF ns.endereco_informado(e) THEN
            e.idpessoa := p_id;
            e.tipo := i;
            e.enderecopadrao := (i = 0)::int4;
            PERFORM ns.api_endereco_v2(e);
        END IF;
    END LOOP;
END $$;

CREATE FUNCTION ns.api_clientenovo_v2(p ns.tp_api_cliente) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.cliente, '')::uuid, gen_random_uuid());
        v_doc text := regexp_replace(coalesce(p.documento, ''), '[^0-9A-Za-z]', '', 'g');
BEGIN
    IF v_id = '00000000-0000-0000-0000-000000000000' THEN v_id := gen_random_uuid(); END IF;
    IF EXISTS (SELECT 1 FROM ns.pessoas t JOIN ns.conjuntosclientes cc ON cc.registro = t.id
               WHERE t.cnpj = v_doc AND t.clienteativado = 1
                 AND cc.conjunto IN (SELECT (e).entidadecompartilhadora::uuid FROM unnest(p.entidadecompartilhadora) e)) THEN
        RETURN ns.api_resultado_erro('Já existe um responsável financeiro com o documento ' || ns.public_get_with_mask_cpf_cnpj(v_doc));
    END IF;
    INSERT INTO ns.pessoas (id, pessoa, nome, nomefantasia, qualificacao, identidade, cpf, cnpj, chavecnpj, orgaoemissor,
                            inscricaoestadual, inscricaomunicipal, email, confirmacao_email, mensagem_de_alerta, observacao, tiponegocio,
                            bloqueado, contratounificadonacobranca, nascimento, situacaopagamento, clienteativado)
    VALUES (v_id, coalesce(p.codigo, ns.proximo_codigo(ARRAY(SELECT pessoa FROM ns.pessoas))), p.nome, p.nomefantasia, p.qualificacao,
            p.identidade, CASE WHEN length(v_doc) = 11 THEN v_doc END, nullif(v_doc, ''), CASE WHEN length(v_doc) = 14 THEN v_doc END,
            p.orgaoemissor, p.inscricaoestadual, p.inscricaomunicipal, p.email, p.confirmacao_email, p.mensagem_de_alerta,
            p.observacao, nullif(p.tiponegocio, '')::uuid, false, false, p.nascimento, 0, 1);
    INSERT INTO ns.conjuntosclientes (conjunto, registro)
    SELECT (e).entidadecompartilhadora::uuid, v_id FROM unnest(p.entidadecompartilhadora) e;
    PERFORM ns.cliente_salva_enderecos(p, v_id);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_clientealterar_v2(p ns.tp_api_cliente) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_doc text := regexp_replace(coalesce(p.documento, ''), '[^0-9A-Za-z]', '', 'g');
BEGIN
    UPDATE ns.pessoas SET pessoa = coalesce(p.codigo, pessoa), nome = p.nome, nomefantasia = p.nomefantasia,
           qualificacao = p.qualificacao, identidade = p.identidade, cpf = CASE WHEN length(v_doc) = 11 THEN v_doc END,
           cnpj = nullif(v_doc, ''), chavecnpj = CASE WHEN length(v_doc) = 14 THEN v_doc END, orgaoemissor = p.orgaoemissor,
           inscricaoestadual = p.inscricaoestadual, inscricaomunicipal = p.inscricaomunicipal, email = p.email,
           confirmacao_email = p.confirmacao_email, mensagem_de_alerta = p.mensagem_de_alerta, observacao = p.observacao,
           tiponegocio = nullif(p.tiponegocio, '')::uuid, nascimento = p.nascimento
    WHERE id = p.cliente::uuid;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Responsável financeiro não encontrado'); END IF;
    PERFORM ns.cliente_salva_enderecos(p, p.cliente::uuid);
    RETURN ns.api_resultado_ok(p.cliente);
END $$;

-- The client leaves the given sets; with no set left it is no longer an active client (the
-- pessoa stays, other registers share ns.pessoas).
CREATE FUNCTION ns.api_clienteexcluir(p ns.tp_api_clienteexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM ns.conjuntosclientes WHERE registro = p.cliente::uuid
       AND conjunto IN (SELECT (e).entidadecompartilhadora::uuid FROM unnest(p.entidadecompartilhadora) e);
    UPDATE ns.pessoas SET clienteativado = 0
    WHERE id = p.cliente::uuid AND NOT EXISTS (SELECT 1 FROM ns.conjuntosclientes WHERE registro = p.cliente::uuid);
    RETURN ns.api_resultado_ok(p.cliente);
END $$;

-- Sets of register type p_cadastro of the establishments that work with the given sets.
CREATE FUNCTION ns.conjuntos_correspondentes(p_conjuntos uuid[], p_cadastro int4) RETURNS SETOF uuid
LANGUAGE sql STABLE AS $$
    SELECT DISTINCT c.conjunto FROM ns.conjuntos c
    JOIN ns.estabelecimentosconjuntos ec ON ec.conjunto = c.conjunto
    WHERE c.cadastro = p_cadastro
      AND ec.estabelecimento IN (SELECT estabelecimento FROM ns.estabelecimentosconjuntos WHERE conjunto = ANY (p_conjuntos))
$$;

-- Categoria de Pessoa Física (of the grupo empresarial); a category in use is not deleted.
CREATE TYPE ns.tp_api_categoriapessoafisica AS (categoriapessoafisica uuid, codigo text, descricao text, id_grupoempresarial text);
CREATE TYPE ns.tp_api_categoriapessoafisicaexcluir AS (categoriapessoafisica uuid);

CREATE FUNCTION ns.api_categoriapessoafisicanovo(p ns.tp_api_categoriapessoafisica) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.categoriapessoafisica, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    IF EXISTS (SELECT 1 FROM ns.categoriaspessoasfisicas WHERE codigo = p.codigo AND id_grupoempresarial = p.id_grupoempresarial::uuid) THEN
        RETURN ns.api_resultado_erro('Já existe uma categoria com o código ' || p.codigo);
    END IF;
    INSERT INTO ns.categoriaspessoasfisicas (categoriapessoafisica, codigo, descricao, id_grupoempresarial)
    VALUES (v_id, p.codigo, p.descricao, p.id_grupoempresarial::uuid);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_categoriapessoafisicaalterar(p ns.tp_api_categoriapessoafisica) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM ns.categoriaspessoasfisicas WHERE codigo = p.codigo AND id_grupoempresarial = p.id_grupoempresarial::uuid
               AND categoriapessoafisica <> p.categoriapessoafisica) THEN
        RETURN ns.api_resultado_erro('Já existe uma categoria com o código ' || p.codigo);
    END IF;
    UPDATE ns.categoriaspessoasfisicas SET codigo = p.codigo, descricao = p.descricao WHERE categoriapessoafisica = p.categoriapessoafisica;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Categoria não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.categoriapessoafisica::text);
END $$;

CREATE FUNCTION ns.api_categoriapessoafisicaexcluir(p ns.tp_api_categoriapessoafisicaexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM ns.pessoasfisicas WHERE categoriapessoafisica = p.categoriapessoafisica) THEN
        RETURN ns.api_resultado_erro('A categoria possui pessoas físicas e não pode ser excluída');
    END IF;
    DELETE FROM ns.categoriaspessoasfisicas WHERE categoriapessoafisica = p.categoriapessoafisica;
    RETURN ns.api_resultado_ok(p.categoriapessoafisica::text);
END $$;

-- PessoaFisica*API: the code is the one sent or the next number; the main address is the
-- default one (enderecopadrao 1); the person joins the sharing sets sent. Mensagem is the id.
CREATE TYPE ns.tp_api_pessoafisica AS (pessoafisica uuid, codigo text, nome text, cpf text, vendedorativado bool, tecnicoativado bool,
    sexo int4, email text, datanascimento timestamp, categoria uuid, usuario uuid, bloqueado bool, numerorg text, orgaoexpedidorrg text,
    observacao text, entidadecompartilhadora ns.tp_entidadecompartilhadora[], enderecoprincipal ns.tp_api_endereco_v2,
    mensagem_de_alerta text, altura numeric, peso numeric, autorizacao text);
CREATE TYPE ns.tp_api_pessoafisicaexcluir AS (pessoafisica uuid);

CREATE FUNCTION ns.pessoafisica_salva(p ns.tp_api_pessoafisica, p_novo bool) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.pessoafisica, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
        v_cpf text := nullif(regexp_replace(coalesce(p.cpf, ''), '[^0-9]', '', 'g'), '');
BEGIN
    IF p.categoria IS NULL OR p.categoria = '00000000-0000-0000-0000-000000000000' THEN
        RETURN ns.api_resultado_erro('A categoria é obrigatória');
    END IF;
    IF p_novo THEN
        INSERT INTO ns.pessoasfisicas (pessoafisica, codigo, nome, cpf, sexo, email, datanascimento, categoriapessoafisica, usuario, bloqueado,
                                       numerorg, orgaoexpedidorrg, observacao, mensagem_de_alerta, altura, peso, autorizacao)
        VALUES (v_id, coalesce(p.codigo, ns.proximo_codigo(ARRAY(SELECT codigo FROM ns.pessoasfisicas))), p.nome, v_cpf, p.sexo, p.email,
                p.datanascimento, p.categoria, p.usuario, coalesce(p.bloqueado, false), p.numerorg, p.orgaoexpedidorrg, p.observacao,
                p.mensagem_de_alerta, p.altura, p.peso, p.autorizacao);
        INSERT INTO ns.conjuntospessoasfisicas (conjunto, registro)
        SELECT (e).entidadecompartilhadora::uuid, v_id FROM unnest(p.entidadecompartilhadora) e;
    ELSE
        UPDATE ns.pessoasfisicas SET codigo = coalesce(p.codigo, codigo), nome = p.nome, cpf = v_cpf, sexo = p.sexo, email = p.email,
               datanascimento = p.datanascimento, categoriapessoafisica = p.categoria, usuario = p.usuario,
               bloqueado = coalesce(p.bloqueado, false), numerorg = p.numerorg, orgaoexpedidorrg = p.orgaoexpedidorrg,
               observacao = p.observacao, mensagem_de_alerta = p.mensagem_de_alerta, altura = p.altura, peso = p.peso,
               autorizacao = p.autorizacao
        WHERE pessoafisica = v_id;
        IF NOT FOUND THEN RETURN ns.api_resultado_erro('Pessoa física não encontrada'); END IF;
    END IF;
    IF ns.endereco_informado(p.enderecoprincipal) THEN
        p.enderecoprincipal.idpessoafisica := v_id;
        p.enderecoprincipal.enderecopadrao := 1;
        PERFORM ns.api_endereco_v2(p.enderecoprincipal);
    END IF;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_pessoafisicanovo(p ns.tp_api_pessoafisica) RETURNS ns.api_resultado
LANGUAGE sql AS $$ SELECT ns.pessoafisica_salva(p, true) $$;

CREATE FUNCTION ns.api_pessoafisicaalterar(p ns.tp_api_pessoafisica) RETURNS ns.api_resultado
LANGUAGE sql AS $$ SELECT ns.pessoafisica_salva(p, false) $$;

CREATE FUNCTION ns.api_pessoafisicaexcluir(p ns.tp_api_pessoafisicaexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM ns.conjuntospessoasfisicas WHERE registro = p.pessoafisica;
    DELETE FROM ns.telefones WHERE id_pessoafisica = p.pessoafisica;
    DELETE FROM ns.enderecos WHERE id_pessoafisica = p.pessoafisica;
    DELETE FROM ns.pessoasfisicas WHERE pessoafisica = p.pessoafisica;
    RETURN ns.api_resultado_ok(p.pessoafisica::text);
END $$;

-- "Gerar Responsável Financeiro": a client (qualificação pessoa física) from the pessoa física,
-- with a copy of its main address, in the client sets of the establishments of its sets.
CREATE FUNCTION ns.api_pessoafisicageracliente(p ns.tp_api_pessoafisica) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := gen_random_uuid();
        v_cpf text := nullif(regexp_replace(coalesce(p.cpf, ''), '[^0-9]', '', 'g'), '');
        v_conjuntos uuid[] := ARRAY(SELECT ns.conjuntos_correspondentes(ARRAY(SELECT (e).entidadecompartilhadora::uuid
                                                                               FROM unnest(p.entidadecompartilhadora) e), 6));
BEGIN
    IF v_cpf IS NULL THEN
        RETURN ns.api_resultado_erro('A pessoa física precisa de CPF para gerar o responsável financeiro');
    END IF;
    IF EXISTS (SELECT 1 FROM ns.pessoas t JOIN ns.conjuntosclientes cc ON cc.registro = t.id
               WHERE t.cnpj = v_cpf AND t.clienteativado = 1 AND cc.conjunto = ANY (v_conjuntos)) THEN
        RETURN ns.api_resultado_erro('Já existe um responsável financeiro com o documento ' || ns.public_get_with_mask_cpf_cnpj(v_cpf));
    END IF;
    INSERT INTO ns.pessoas (id, pessoa, nome, qualificacao, identidade, cpf, cnpj, orgaoemissor, email, confirmacao_email,
                            mensagem_de_alerta, observacao, bloqueado, contratounificadonacobranca, nascimento, situacaopagamento, clienteativado)
    VALUES (v_id, v_cpf, p.nome, 90, p.numerorg, v_cpf, v_cpf, p.orgaoexpedidorrg, p.email, p.email, p.mensagem_de_alerta, p.observacao,
            coalesce(p.bloqueado, false), false, p.datanascimento, 0, 1);
    INSERT INTO ns.conjuntosclientes (conjunto, registro) SELECT unnest(v_conjuntos), v_id;
    IF ns.endereco_informado(p.enderecoprincipal) THEN
        p.enderecoprincipal.id := NULL;
        p.enderecoprincipal.idpessoafisica := NULL;
        p.enderecoprincipal.idpessoa := v_id;
        p.enderecoprincipal.tipo := 0;
        PERFORM ns.api_endereco_v2(p.enderecoprincipal);
    END IF;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

-- "Gerar Paciente": a pessoa física from the client, in the first category of the client's grupo
-- empresarial and the pessoa física sets of the establishments of its sets.
CREATE FUNCTION ns.api_clientegerapessoafisica(p ns.tp_api_cliente) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := gen_random_uuid();
        v_doc text := nullif(regexp_replace(coalesce(p.documento, ''), '[^0-9]', '', 'g'), '');
        v_conjuntos uuid[] := ARRAY(SELECT ns.conjuntos_correspondentes(ARRAY(SELECT (e).entidadecompartilhadora::uuid
                                                                               FROM unnest(p.entidadecompartilhadora) e), 16));
        v_categoria uuid;
BEGIN
    SELECT c.categoriapessoafisica INTO v_categoria FROM ns.categoriaspessoasfisicas c
    WHERE c.id_grupoempresarial IN (SELECT e.grupoempresarial FROM ns.estabelecimentosconjuntos ec
                                    JOIN ns.estabelecimentos s ON s.estabelecimento = ec.estabelecimento
                                    JOIN ns.empresas e ON e.empresa = s.empresa WHERE ec.conjunto = ANY (v_conjuntos))
    ORDER BY c.codigo LIMIT 1;
    IF v_categoria IS NULL THEN
        RETURN ns.api_resultado_erro('Cadastre uma categoria de pessoa física para gerar o paciente');
    END IF;
    IF EXISTS (SELECT 1 FROM ns.pessoasfisicas f JOIN ns.conjuntospessoasfisicas cp ON cp.registro = f.pessoafisica
               WHERE f.cpf = v_doc AND cp.conjunto = ANY (v_conjuntos)) THEN
        RETURN ns.api_resultado_erro('Já existe um paciente com o CPF ' || ns.public_get_with_mask_cpf_cnpj(v_doc));
    END IF;
    INSERT INTO ns.pessoasfisicas (pessoafisica, codigo, nome, cpf, email, datanascimento, categoriapessoafisica, bloqueado, numerorg,
                                   orgaoexpedidorrg, observacao, mensagem_de_alerta)
    VALUES (v_id, ns.proximo_codigo(ARRAY(SELECT codigo FROM ns.pessoasfisicas)), p.nome, CASE WHEN length(v_doc) = 11 THEN v_doc END,
            p.email, p.nascimento, v_categoria, false, p.identidade, p.orgaoemissor, p.observacao, p.mensagem_de_alerta);
    INSERT INTO ns.conjuntospessoasfisicas (conjunto, registro) SELECT unnest(v_conjuntos), v_id;
    IF ns.endereco_informado(p.enderecoprincipal) THEN
        p.enderecoprincipal.id := NULL;
        p.enderecoprincipal.idpessoa := NULL;
        p.enderecoprincipal.idpessoafisica := v_id;
        PERFORM ns.api_endereco_v2(p.enderecoprincipal);
    END IF;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

-- ClienteAreaNegocio*API: the business areas (tipos de negócio) a client works in, once each.
CREATE TYPE locacoes.tp_api_clienteareanegocio AS (clienteareanegocio uuid, cliente uuid, areanegocio uuid);
CREATE TYPE locacoes.tp_api_clienteareanegocioexcluir AS (clienteareanegocio uuid);

CREATE FUNCTION locacoes.api_clienteareanegocionovo(p locacoes.tp_api_clienteareanegocio) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.clienteareanegocio, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    IF EXISTS (SELECT 1 FROM locacoes.clientesareasnegocios WHERE cliente = p.cliente AND areanegocio = p.areanegocio) THEN
        RETURN ns.api_resultado_erro('A área de negócio já está vinculada ao responsável financeiro');
    END IF;
    INSERT INTO locacoes.clientesareasnegocios (clienteareanegocio, cliente, areanegocio, lastupdate) VALUES (v_id, p.cliente, p.areanegocio, now());
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_clienteareanegocioalterar(p locacoes.tp_api_clienteareanegocio) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM locacoes.clientesareasnegocios WHERE cliente = p.cliente AND areanegocio = p.areanegocio
               AND clienteareanegocio <> p.clienteareanegocio) THEN
        RETURN ns.api_resultado_erro('A área de negócio já está vinculada ao responsável financeiro');
    END IF;
    UPDATE locacoes.clientesareasnegocios SET cliente = p.cliente, areanegocio = p.areanegocio, lastupdate = now()
    WHERE clienteareanegocio = p.clienteareanegocio;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Vínculo não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.clienteareanegocio::text);
END $$;

CREATE FUNCTION locacoes.api_clienteareanegocioexcluir(p locacoes.tp_api_clienteareanegocioexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.clientesareasnegocios WHERE clienteareanegocio = p.clienteareanegocio;
    RETURN ns.api_resultado_ok(p.clienteareanegocio::text);
END $$;

-- LGPD: per module and field, whether the screen marks the field and with which colours (Delphi
-- colour numbers).
CREATE TABLE ns.lgpd_camposmodulos (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    modulo int4 NOT NULL,
    campo int4 NOT NULL,
    tipo int4 NOT NULL DEFAULT 0,
    alteracor bool NOT NULL DEFAULT false,
    cor_fundo int4 NOT NULL DEFAULT 0,
    cor_texto int4 NOT NULL DEFAULT 0,
    cor_borda int4 NOT NULL DEFAULT 0,
    UNIQUE (modulo, campo)
);
CREATE VIEW ns.vw_api_lgpd_campos_modulos AS
SELECT id, modulo, campo, tipo, alteracor, cor_fundo, cor_texto, cor_borda FROM ns.lgpd_camposmodulos;
