-- Cadastro: Projeto (with its main address), Motivo Cancelamento, Tipo anexo contrato and Tipo de Serviço.

-- ProjetoNovoAPI / ProjetoAlterarAPI: the address is saved first and the project points at it.
CREATE TYPE financas.tp_api_projeto AS (projeto uuid, codigo text, nome text, estabelecimento_id uuid, cliente_id uuid,
    enderecoprincipal ns.tp_api_endereco_v2, bloqueado bool, projetopai uuid);
CREATE TYPE financas.tp_api_projetoexclui AS (projeto uuid);

CREATE FUNCTION financas.projeto_valida(p financas.tp_api_projeto) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.projetopai = p.projeto THEN 'Não é permitido cadastrar um projeto como pai dele mesmo'
                WHEN EXISTS (SELECT 1 FROM financas.projetos WHERE codigo = p.codigo AND projeto <> p.projeto
                             AND estabelecimento_id IS NOT DISTINCT FROM p.estabelecimento_id)
                THEN 'Já existe um projeto com o código ' || p.codigo END
$$;

CREATE FUNCTION financas.api_projetonovo(p financas.tp_api_projeto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.projeto, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
        v_erro text;
        v_endereco uuid;
BEGIN
    p.projeto := v_id;
    v_erro := financas.projeto_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF ns.endereco_informado(p.enderecoprincipal) THEN
        v_endereco := ((ns.api_endereco_v2(p.enderecoprincipal)).mensagem->>'Mensagem')::uuid;
    END IF;
    INSERT INTO financas.projetos (projeto, cliente_id, estabelecimento_id, endereco_id, bloqueado, projetopai, codigo, nome)
    VALUES (v_id, p.cliente_id, p.estabelecimento_id, v_endereco, coalesce(p.bloqueado, false), p.projetopai, p.codigo, p.nome);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION financas.api_projetoaltera(p financas.tp_api_projeto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := financas.projeto_valida(p);
        v_endereco uuid;
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF ns.endereco_informado(p.enderecoprincipal) THEN
        v_endereco := ((ns.api_endereco_v2(p.enderecoprincipal)).mensagem->>'Mensagem')::uuid;
    END IF;
    UPDATE financas.projetos SET cliente_id = p.cliente_id, estabelecimento_id = p.estabelecimento_id,
           endereco_id = coalesce(v_endereco, endereco_id), bloqueado = coalesce(p.bloqueado, false), projetopai = p.projetopai,
           codigo = p.codigo, nome = p.nome
    WHERE projeto = p.projeto;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Projeto não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.projeto::text);
END $$;

CREATE FUNCTION financas.api_projetoexclui(p financas.tp_api_projetoexclui) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_endereco uuid;
BEGIN
    IF EXISTS (SELECT 1 FROM financas.projetos WHERE projetopai = p.projeto) THEN
        RETURN ns.api_resultado_erro('O projeto possui subprojetos e não pode ser excluído');
    END IF;
    DELETE FROM financas.projetos WHERE projeto = p.projeto RETURNING endereco_id INTO v_endereco;
    DELETE FROM ns.enderecos WHERE endereco = v_endereco;
    RETURN ns.api_resultado_ok(p.projeto::text);
END $$;

-- MotivoCancelamento*API: reasons of the grupo empresarial; the code is unique in the group.
CREATE TYPE crm.tp_api_motivocancelamento AS (motivocancelamento uuid, descricao text, codigo text, id_grupoempresarial text);

CREATE FUNCTION crm.api_motivocancelamentonovo(p crm.tp_api_motivocancelamento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.motivocancelamento, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    IF EXISTS (SELECT 1 FROM crm.motivoscancelamentonegocio WHERE codigo = p.codigo AND id_grupoempresarial = p.id_grupoempresarial::uuid) THEN
        RETURN ns.api_resultado_erro('Já existe um motivo de cancelamento com o código ' || p.codigo);
    END IF;
    INSERT INTO crm.motivoscancelamentonegocio (motivocancelamento, descricao, codigo, id_grupoempresarial)
    VALUES (v_id, p.descricao, p.codigo, p.id_grupoempresarial::uuid);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_motivocancelamentoalterar(p crm.tp_api_motivocancelamento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM crm.motivoscancelamentonegocio WHERE codigo = p.codigo AND id_grupoempresarial = p.id_grupoempresarial::uuid
               AND motivocancelamento <> p.motivocancelamento) THEN
        RETURN ns.api_resultado_erro('Já existe um motivo de cancelamento com o código ' || p.codigo);
    END IF;
    UPDATE crm.motivoscancelamentonegocio SET descricao = p.descricao, codigo = p.codigo WHERE motivocancelamento = p.motivocancelamento;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Motivo de cancelamento não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.motivocancelamento::text);
END $$;

CREATE FUNCTION crm.api_motivocancelamentoexcluir(p crm.tp_api_motivocancelamento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM crm.motivoscancelamentonegocio WHERE motivocancelamento = p.motivocancelamento;
    RETURN ns.api_resultado_ok(p.motivocancelamento::text);
END $$;

-- TipoAnexoContrato*API: the code (what a contract attachment stores as its tipo) is numbered in
-- the grupo empresarial; a type that attachments use is not deleted.
CREATE TYPE financas.tp_api_tipoanexocontrato AS (tipoanexocontrato uuid, codigo int4, descricao text, libera_envio bool, id_grupoempresarial text);

CREATE FUNCTION financas.api_tipoanexocontratonovo(p financas.tp_api_tipoanexocontrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.tipoanexocontrato, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    INSERT INTO financas.tiposanexoscontratos (tipoanexocontrato, codigo, descricao, libera_envio, id_grupoempresarial)
    SELECT v_id, coalesce(max(codigo), 0) + 1, p.descricao, coalesce(p.libera_envio, false), p.id_grupoempresarial::uuid
    FROM financas.tiposanexoscontratos WHERE id_grupoempresarial = p.id_grupoempresarial::uuid;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION financas.api_tipoanexocontratoalterar(p financas.tp_api_tipoanexocontrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE financas.tiposanexoscontratos SET descricao = p.descricao, libera_envio = coalesce(p.libera_envio, false)
    WHERE tipoanexocontrato = p.tipoanexocontrato;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Tipo de anexo não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.tipoanexocontrato::text);
END $$;

CREATE FUNCTION financas.api_tipoanexocontratoexcluir(p financas.tp_api_tipoanexocontrato) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM ns.anexosmodulos a JOIN financas.tiposanexoscontratos t ON t.codigo = a.tipo
               WHERE t.tipoanexocontrato = p.tipoanexocontrato) THEN
        RETURN ns.api_resultado_erro('O tipo de anexo está em uso e não pode ser excluído');
    END IF;
    DELETE FROM financas.tiposanexoscontratos WHERE tipoanexocontrato = p.tipoanexocontrato;
    RETURN ns.api_resultado_ok(p.tipoanexocontrato::text);
END $$;

-- TipoServico*API (Cadastro, Consulta): code and description of a service type.
CREATE TYPE servicos.tp_api_tiposervico AS (tiposervico uuid, codigo text, descricao text);
CREATE TYPE servicos.tp_api_tiposervicoexcluir AS (tiposervico uuid);

CREATE FUNCTION servicos.api_tiposerviconovo(p servicos.tp_api_tiposervico) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.tiposervico), gen_random_uuid());
BEGIN
    INSERT INTO servicos.tiposservicos (tiposervico, codigo, descricao) VALUES (v_id, p.codigo, p.descricao);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_tiposervicoalterar(p servicos.tp_api_tiposervico) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE servicos.tiposservicos SET codigo = p.codigo, descricao = p.descricao WHERE tiposervico = p.tiposervico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Tipo de serviço não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.tiposervico::text);
END $$;

CREATE FUNCTION servicos.api_tiposervicoexcluir(p servicos.tp_api_tiposervicoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM servicos.tiposservicos WHERE tiposervico = p.tiposervico;
    RETURN ns.api_resultado_ok(p.tiposervico::text);
END $$;
