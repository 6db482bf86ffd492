-- Shared by the db/40_sistema_*.sql screens (Sistema, Tabela Padrão, Cadastro, Parceiros): the
-- address and sharing-set row types the *API models nest, and the saving
-- of an address (ns.api_endereco_v2, the InformacaoAdicional address editor).

-- Document compared without its mask: digits and letters only, then masked as a CPF (11) or a
-- CNPJ (14); any other length stays as it is.
CREATE FUNCTION ns.public_get_with_mask_cpf_cnpj(p_documento text) RETURNS text
LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE length(d) WHEN 11 THEN regexp_replace(d, '^(.{3})(.{3})(.{3})(.{2})$', '\1.\2.\3-\4')
                          WHEN 14 THEN regexp_replace(d, '^(.{2})(.{3})(.{3})(.{4})(.{2})$', '\1.\2.\3/\4-\5')
                          ELSE d END
    FROM (SELECT regexp_replace(p_documento, '[^0-9A-Za-z]', '', 'g') AS d) x
$$;

-- One sharing set (conjunto) of a register, as EntidadeCompartilhadoraAPI sends it.
CREATE TYPE ns.tp_entidadecompartilhadora AS (entidadecompartilhadora text, empresa text, tipo int4);

-- EnderecoAPI: one address of a pessoa, pessoa física, proposta or ordem de serviço; an empty id
-- adds it. Mensagem is the address id.
CREATE TYPE ns.tp_api_endereco_v2 AS (id uuid, tipologradouro text, logradouro text, numero text, complemento text, cep text,
    bairro text, municipio text, pais text, uf text, tipo int4, enderecopadrao int4, referencia text, idpessoa uuid, cidade text,
    idpessoafisica uuid, idproposta uuid, idordemservico uuid);
CREATE TYPE ns.tp_api_enderecoexcluir AS (id uuid);

CREATE FUNCTION ns.api_endereco_v2(p ns.tp_api_endereco_v2) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.id, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    INSERT INTO ns.enderecos AS e (endereco, id_pessoa, id_pessoafisica, id_proposta, id_ordemservico, tipologradouro, logradouro, numero,
                                   complemento, cep, bairro, tipoendereco, uf, pais, ibge, cidade, referencia, enderecopadrao)
    VALUES (v_id, p.idpessoa, p.idpessoafisica, p.idproposta, p.idordemservico, p.tipologradouro, p.logradouro, p.numero,
            p.complemento, p.cep, p.bairro, p.tipo, p.uf, p.pais, p.municipio,
            coalesce(p.cidade, (SELECT nome FROM ns.municipios WHERE ibge = p.municipio)), p.referencia, p.enderecopadrao)
    ON CONFLICT (endereco) DO UPDATE SET
        id_pessoa = coalesce(excluded.id_pessoa, e.id_pessoa), id_pessoafisica = coalesce(excluded.id_pessoafisica, e.id_pessoafisica),
        id_proposta = coalesce(excluded.id_proposta, e.id_proposta), id_ordemservico = coalesce(excluded.id_ordemservico, e.id_ordemservico),
        tipologradouro = excluded.tipologradouro, logradouro = excluded.logradouro, numero = excluded.numero,
        complemento = excluded.complemento, cep = excluded.cep, bairro = excluded.bairro, tipoendereco = excluded.tipoendereco,
        uf = excluded.uf, pais = excluded.pais, ibge = excluded.ibge, cidade = excluded.cidade, referencia = excluded.referencia,
        enderecopadrao = excluded.enderecopadrao;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_enderecoexcluir(p ns.tp_api_enderecoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM ns.enderecos WHERE endereco = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

-- An address nested in a register's payload is saved only when it was filled in.
CREATE FUNCTION ns.endereco_informado(p ns.tp_api_endereco_v2) RETURNS bool
LANGUAGE sql IMMUTABLE AS $$ SELECT coalesce(p.logradouro, p.cep, p.municipio, p.bairro) IS NOT NULL $$;
