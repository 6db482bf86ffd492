-- Page masters of the document engine (docEngineNet): the template a document is rendered on.
-- stream holds the template as the page-master editor saves it (OpenXml, .docx); NULL is an
-- empty template.
CREATE TABLE crm.pagemaster (
    pagemaster uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo varchar(30),
    descricao varchar(150),
    stream bytea,
    id_catalogo uuid,
    id_grupoempresarial uuid
);

-- The page master that the README's example (docEngineNet/example/proposta.xml) names.
INSERT INTO crm.pagemaster (pagemaster, codigo, descricao)
VALUES ('5b1f0c2e-7d4a-4e8b-9c61-2f3a8d9e0b14', 'PADRAO', 'Página mestre padrão');
