-- Tables of Dalnovio.Feature's entities that the other schema files lack, and the api_* functions their *API models call.

CREATE TABLE servicos.tiposordensservicos (
    tipoordemservico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    descricao text
);

CREATE SEQUENCE servicos.operacoesordensservicos_codigo;

CREATE TABLE servicos.operacoesordensservicos (
    operacaoordemservico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text NOT NULL,
    descricao text,
    tipoordemservico uuid REFERENCES servicos.tiposordensservicos
);

-- OperacaoOrdemServicoNovoAPI / AlterarAPI (strings; an empty one is null) and ExcluirAPI.
CREATE TYPE servicos.t_operacaoordemservico AS (operacaoordemservico text, codigo text, descricao text, tipoordemservico text);
CREATE TYPE servicos.t_operacaoordemservicoexcluir AS (operacaoordemservico text);

CREATE FUNCTION servicos.api_operacaoordemserviconovo(p servicos.t_operacaoordemservico) RETURNS ns.api_resultado AS $$
    INSERT INTO servicos.operacoesordensservicos (operacaoordemservico, codigo, descricao, tipoordemservico)
    VALUES (p.operacaoordemservico::uuid, COALESCE(NULLIF(p.codigo, ''), nextval('servicos.operacoesordensservicos_codigo')::text),
            p.descricao, NULLIF(p.tipoordemservico, '')::uuid)
    RETURNING ROW(json_build_object('Codigo', 'OK', 'Mensagem', codigo))::ns.api_resultado;
$$ LANGUAGE sql;

CREATE FUNCTION servicos.api_operacaoordemservicoalterar(p servicos.t_operacaoordemservico) RETURNS ns.api_resultado AS $$
    WITH alterada AS (
        UPDATE servicos.operacoesordensservicos
        SET codigo = COALESCE(NULLIF(p.codigo, ''), codigo), descricao = p.descricao, tipoordemservico = NULLIF(p.tipoordemservico, '')::uuid
        WHERE operacaoordemservico = p.operacaoordemservico::uuid RETURNING 1)
    SELECT ROW(CASE WHEN EXISTS (SELECT 1 FROM alterada) THEN json_build_object('Codigo', 'OK', 'Mensagem', '')
                    ELSE json_build_object('Codigo', 'ERRO', 'Mensagem', 'Operação não encontrada') END)::ns.api_resultado;
$$ LANGUAGE sql;

CREATE FUNCTION servicos.api_operacaoordemservicoexcluir(p servicos.t_operacaoordemservicoexcluir) RETURNS ns.api_resultado AS $$
    WITH excluida AS (DELETE FROM servicos.operacoesordensservicos WHERE operacaoordemservico = p.operacaoordemservico::uuid RETURNING 1)
    SELECT ROW(CASE WHEN EXISTS (SELECT 1 FROM excluida) THEN json_build_object('Codigo', 'OK', 'Mensagem', '')
                    ELSE json_build_object('Codigo', 'ERRO', 'Mensagem', 'Operação não encontrada') END)::ns.api_resultado;
$$ LANGUAGE sql;
