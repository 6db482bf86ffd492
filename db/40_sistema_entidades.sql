-- Sistema / Entidades Empresariais: grupo empresarial, empresa, estabelecimento (with its address,
-- contact and default CT-e issuer), the establishment views the screens read, and the user
-- groups' establishments (EstabelecimentoMultiSelect).

-- Establishment data the edit screen and its API write (dados gerais, endereço, contato).
ALTER TABLE ns.estabelecimentos
    ADD COLUMN tipoidentificacao int4, ADD COLUMN cpf text, ADD COLUMN cei text,
    ADD COLUMN inscricaoestadual text, ADD COLUMN inscricaomunicipal text, ADD COLUMN cnae text,
    ADD COLUMN datainicioatividades timestamp, ADD COLUMN datafinalatividades timestamp, ADD COLUMN inicioexercicio timestamp,
    ADD COLUMN tipologradouro text, ADD COLUMN logradouro text, ADD COLUMN numero text, ADD COLUMN complemento text,
    ADD COLUMN bairro text, ADD COLUMN cep text, ADD COLUMN cidade text,
    ADD COLUMN caixapostal text, ADD COLUMN ufcaixapostal text, ADD COLUMN cepcaixapostal text,
    ADD COLUMN email text, ADD COLUMN site text, ADD COLUMN dddtel text, ADD COLUMN telefone text,
    ADD COLUMN dddfax text, ADD COLUMN fax text;

-- EstabelecimentoEntity: the establishment with its group (through the empresa), the activity of
-- its CNAE, and whether its serial-number prefix is already on an asset's serial number.
CREATE VIEW ns.vw_estabelecimentos_locacao AS
SELECT s.estabelecimento, s.empresa, s.codigo, s.descricao, s.tipoidentificacao, s.raizcnpj, s.ordemcnpj, s.cpf,
       s.nomefantasia, s.tipologradouro, s.logradouro, s.numero, s.complemento, s.bairro, s.cep, s.ibge, s.cidade,
       s.dddtel, s.telefone, s.dddfax, s.fax, s.inscricaoestadual, s.inscricaomunicipal, s.email, s.site, s.cnae,
       c.descricao AS ramoatividade, e.grupoempresarial, s.prefixo_num_serie,
       (s.prefixo_num_serie IS NOT NULL AND EXISTS (
            SELECT 1 FROM servicos.objetosservicosbase b
            WHERE b.estabelecimento = s.estabelecimento AND b.numero_serie LIKE s.prefixo_num_serie || '%')) AS prefixo_utilizado,
       s.rntc
FROM ns.estabelecimentos s
JOIN ns.empresas e ON e.empresa = s.empresa
LEFT JOIN ns.cnaes c ON c.cnae = s.cnae;

-- EstabelecimentoSimpleEntity: the establishments the rental screens pick from.
CREATE VIEW ns.vw_estabelecimentos_locacoes AS
SELECT estabelecimento, empresa, codigo, descricao, nomefantasia FROM ns.estabelecimentos;

-- Establishments each user group works with (EstabelecimentoGrupoUsuarioEntity).
CREATE TABLE ns.gruposdeusuariosestabelecimentos (
    grupodeusuario uuid NOT NULL,
    estabelecimento uuid NOT NULL,
    PRIMARY KEY (grupodeusuario, estabelecimento)
);
CREATE VIEW locacoes.vw_estab_grupodeusuarios AS
SELECT s.estabelecimento, s.empresa, s.codigo, s.descricao, s.nomefantasia, g.grupodeusuario
FROM ns.gruposdeusuariosestabelecimentos g
JOIN ns.estabelecimentos s ON s.estabelecimento = g.estabelecimento;

-- Grupo empresarial (GrupoEmpresarial*API).
CREATE TYPE ns.tp_api_grupoempresarialnovo AS (idgrupoempresarial text, codigo text, descricao text);
CREATE TYPE ns.tp_api_grupoempresarialalterar AS (grupoempresarial text, codigo text, descricao text);
CREATE TYPE ns.tp_api_grupoempresarialexcluir AS (grupoempresarial text);

CREATE FUNCTION ns.api_grupoempresarialnovo(p ns.tp_api_grupoempresarialnovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.idgrupoempresarial, '')::uuid, gen_random_uuid());
BEGIN
    IF EXISTS (SELECT 1 FROM ns.gruposempresariais WHERE codigo = p.codigo) THEN
        RETURN ns.api_resultado_erro('Já existe um grupo empresarial com o código ' || p.codigo);
    END IF;
    INSERT INTO ns.gruposempresariais (grupoempresarial, codigo, descricao) VALUES (v_id, p.codigo, p.descricao);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_grupoempresarialalterar(p ns.tp_api_grupoempresarialalterar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM ns.gruposempresariais WHERE codigo = p.codigo AND grupoempresarial <> p.grupoempresarial::uuid) THEN
        RETURN ns.api_resultado_erro('Já existe um grupo empresarial com o código ' || p.codigo);
    END IF;
    UPDATE ns.gruposempresariais SET codigo = p.codigo, descricao = p.descricao WHERE grupoempresarial = p.grupoempresarial::uuid;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Grupo empresarial não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.grupoempresarial);
END $$;

CREATE FUNCTION ns.api_grupoempresarialexcluir(p ns.tp_api_grupoempresarialexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM ns.empresas WHERE grupoempresarial = p.grupoempresarial::uuid) THEN
        RETURN ns.api_resultado_erro('O grupo empresarial possui empresas e não pode ser excluído');
    END IF;
    DELETE FROM ns.gruposempresariais WHERE grupoempresarial = p.grupoempresarial::uuid;
    RETURN ns.api_resultado_ok(p.grupoempresarial);
END $$;

-- Empresa (EmpresaNovoAPI, EmpresaAlterarDadosGeraisAPI): identificacao is the CNPJ (14 digits,
-- split into raiz and ordem) or the CPF/CEI (11 digits).
CREATE TYPE ns.tp_api_empresanovo AS (idempresa text, grupoempresarial text, codigo text, identificacao text, razaosocial text, descricao text);
CREATE TYPE ns.tp_api_empresaalterardadosgerais AS (empresa text, grupoempresarial text, codigo text, identificacao text,
    razaosocial text, descricao text, codigocnae text, inicioexecicio timestamp);

CREATE FUNCTION ns.api_empresanovo(p ns.tp_api_empresanovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.idempresa, '')::uuid, gen_random_uuid());
        v_doc text := regexp_replace(coalesce(p.identificacao, ''), '[^0-9A-Za-z]', '', 'g');
BEGIN
    IF EXISTS (SELECT 1 FROM ns.empresas WHERE codigo = p.codigo AND grupoempresarial = p.grupoempresarial::uuid) THEN
        RETURN ns.api_resultado_erro('Já existe uma empresa com o código ' || p.codigo);
    END IF;
    INSERT INTO ns.empresas (empresa, grupoempresarial, codigo, razaosocial, descricao, tipoidentificacao, raizcnpj, ordemcnpj, cpf)
    VALUES (v_id, p.grupoempresarial::uuid, p.codigo, p.razaosocial, coalesce(p.descricao, p.razaosocial),
            CASE WHEN length(v_doc) = 11 THEN 1 ELSE 0 END,
            CASE WHEN length(v_doc) = 14 THEN substr(v_doc, 1, 8) END, CASE WHEN length(v_doc) = 14 THEN substr(v_doc, 9, 6) END,
            CASE WHEN length(v_doc) = 11 THEN v_doc END);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_empresaalterardadosgerais(p ns.tp_api_empresaalterardadosgerais) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_doc text := regexp_replace(coalesce(p.identificacao, ''), '[^0-9A-Za-z]', '', 'g');
BEGIN
    IF EXISTS (SELECT 1 FROM ns.empresas WHERE codigo = p.codigo AND grupoempresarial = p.grupoempresarial::uuid AND empresa <> p.empresa::uuid) THEN
        RETURN ns.api_resultado_erro('Já existe uma empresa com o código ' || p.codigo);
    END IF;
    UPDATE ns.empresas SET grupoempresarial = p.grupoempresarial::uuid, codigo = p.codigo, razaosocial = p.razaosocial,
           descricao = coalesce(p.descricao, p.razaosocial), cnae = p.codigocnae, inicioexercicio = p.inicioexecicio,
           tipoidentificacao = CASE WHEN length(v_doc) = 14 THEN 0 WHEN length(v_doc) = 11 AND tipoidentificacao = 2 THEN 2
                                    WHEN length(v_doc) = 11 THEN 1 ELSE tipoidentificacao END,
           raizcnpj = CASE WHEN length(v_doc) = 14 THEN substr(v_doc, 1, 8) END,
           ordemcnpj = CASE WHEN length(v_doc) = 14 THEN substr(v_doc, 9, 6) END,
           cpf = CASE WHEN length(v_doc) = 11 THEN v_doc END
    WHERE empresa = p.empresa::uuid;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Empresa não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.empresa);
END $$;

-- Estabelecimento (EstabelecimentoNovoAPI, ...AlterarDadosGeraisAPI, ...AlterarDadosEnderecoAPI).
-- A prefixo_num_serie of "$" clears the prefix.
CREATE TYPE ns.tp_api_estabelecimentonovo AS (idestabelecimento uuid, empresa text, codigo text, descricao text, identificacao text,
    inscricaoestadual text, inscricaomunicipal text, nomefantasia text, cei text, datainicioatividades timestamp,
    datafinalatividades timestamp, prefixo_num_serie text);
CREATE TYPE ns.tp_api_estabelecimentoalterardadosgerais AS (estabelecimento text, empresa text, codigo text, descricao text,
    identificacao text, inscricaoestadual text, inscricaomunicipal text, nomefantasia text, cei text,
    datainicioatividades timestamp, datafinalatividades timestamp, codigocnae text, inicioexercicio timestamp, prefixo_num_serie text);
CREATE TYPE ns.tp_api_estabelecimentoalterardadosendereco AS (estabelecimento text, empresa text, codigomunicipio text,
    tipologradouro text, logradouro text, numero text, complemento text, bairro text, cep text, cidade text, caixapostal text,
    ufcaixapostal text, cepcaixapostal text, email text, site text, dddtelefone text, telefone text, dddfax text, fax text);

CREATE FUNCTION ns.api_estabelecimentonovo(p ns.tp_api_estabelecimentonovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.idestabelecimento, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
        v_doc text := regexp_replace(coalesce(p.identificacao, ''), '[^0-9A-Za-z]', '', 'g');
BEGIN
    IF EXISTS (SELECT 1 FROM ns.estabelecimentos WHERE codigo = p.codigo AND empresa = p.empresa::uuid) THEN
        RETURN ns.api_resultado_erro('Já existe um estabelecimento com o código ' || p.codigo);
    END IF;
    INSERT INTO ns.estabelecimentos (estabelecimento, empresa, codigo, descricao, nomefantasia, tipoidentificacao, raizcnpj, ordemcnpj,
                                     cpf, inscricaoestadual, inscricaomunicipal, cei, datainicioatividades, datafinalatividades, prefixo_num_serie)
    VALUES (v_id, p.empresa::uuid, p.codigo, coalesce(p.descricao, p.nomefantasia), p.nomefantasia,
            CASE WHEN length(v_doc) = 11 THEN 1 ELSE 0 END,
            CASE WHEN length(v_doc) = 14 THEN substr(v_doc, 1, 8) END, CASE WHEN length(v_doc) = 14 THEN substr(v_doc, 9, 6) END,
            CASE WHEN length(v_doc) = 11 THEN v_doc END, p.inscricaoestadual, p.inscricaomunicipal, p.cei,
            ns.data_informada(p.datainicioatividades), ns.data_informada(p.datafinalatividades), nullif(p.prefixo_num_serie, '$'));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_estabelecimentoalterardadosgerais(p ns.tp_api_estabelecimentoalterardadosgerais) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_doc text := regexp_replace(coalesce(p.identificacao, ''), '[^0-9A-Za-z]', '', 'g');
BEGIN
    IF EXISTS (SELECT 1 FROM ns.estabelecimentos WHERE codigo = p.codigo AND empresa = p.empresa::uuid AND estabelecimento <> p.estabelecimento::uuid) THEN
        RETURN ns.api_resultado_erro('Já existe um estabelecimento com o código ' || p.codigo);
    END IF;
    UPDATE ns.estabelecimentos SET empresa = p.empresa::uuid, codigo = p.codigo, descricao = coalesce(p.descricao, p.nomefantasia),
           nomefantasia = p.nomefantasia, inscricaoestadual = p.inscricaoestadual, inscricaomunicipal = p.inscricaomunicipal,
           cei = p.cei, cnae = p.codigocnae, datainicioatividades = ns.data_informada(p.datainicioatividades),
           datafinalatividades = ns.data_informada(p.datafinalatividades), inicioexercicio = ns.data_informada(p.inicioexercicio),
           prefixo_num_serie = nullif(p.prefixo_num_serie, '$'),
           tipoidentificacao = CASE WHEN length(v_doc) = 14 THEN 0 WHEN length(v_doc) = 11 AND tipoidentificacao = 2 THEN 2
                                    WHEN length(v_doc) = 11 THEN 1 ELSE tipoidentificacao END,
           raizcnpj = CASE WHEN length(v_doc) = 14 THEN substr(v_doc, 1, 8) END,
           ordemcnpj = CASE WHEN length(v_doc) = 14 THEN substr(v_doc, 9, 6) END,
           cpf = CASE WHEN length(v_doc) = 11 THEN v_doc END
    WHERE estabelecimento = p.estabelecimento::uuid;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Estabelecimento não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.estabelecimento);
END $$;

CREATE FUNCTION ns.api_estabelecimentoalterardadosendereco(p ns.tp_api_estabelecimentoalterardadosendereco) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE ns.estabelecimentos SET ibge = p.codigomunicipio, tipologradouro = p.tipologradouro, logradouro = p.logradouro,
           numero = p.numero, complemento = p.complemento, bairro = p.bairro, cep = regexp_replace(p.cep, '[^0-9]', '', 'g'),
           cidade = coalesce(p.cidade, (SELECT nome FROM ns.municipios WHERE ibge = p.codigomunicipio)),
           caixapostal = p.caixapostal, ufcaixapostal = p.ufcaixapostal, cepcaixapostal = p.cepcaixapostal, email = p.email,
           site = p.site, dddtel = p.dddtelefone, telefone = p.telefone, dddfax = p.dddfax, fax = p.fax
    WHERE estabelecimento = p.estabelecimento::uuid;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Estabelecimento não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.estabelecimento);
END $$;

-- Default CT-e issuer of an establishment, called with a row (id, estabelecimento, emitente,
-- lastupdate, tenant); an empty id adds it, one per establishment.
CREATE TYPE locacoes.tp_api_emitentepadrao AS (id uuid, estabelecimento uuid, emitente uuid, lastupdate timestamp, tenant int4);

CREATE FUNCTION locacoes.api_emitentepadraonovo(p locacoes.tp_api_emitentepadrao) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.id, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    DELETE FROM locacoes.estabelecimentos_emitentes_padrao WHERE estabelecimento = p.estabelecimento;
    INSERT INTO locacoes.estabelecimentos_emitentes_padrao (id, estabelecimento, emitente) VALUES (v_id, p.estabelecimento, p.emitente);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_emitentepadraoalterar(p locacoes.tp_api_emitentepadrao) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE locacoes.estabelecimentos_emitentes_padrao SET estabelecimento = p.estabelecimento, emitente = p.emitente WHERE id = p.id;
    IF NOT FOUND THEN RAISE EXCEPTION 'Emitente padrão não encontrado'; END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;
