-- Tables of schema contratos: those the entity classes map (columns typed as their properties) and
-- those the given SQL reads (columns as that SQL names them).
CREATE SCHEMA contratos;

CREATE TABLE contratos.areanegocio_estados (
    codigo text,
    id_areanegocio uuid NOT NULL,
    id_estado uuid NOT NULL,
    id_grupoempresarial uuid,
    origem_cfop int4 NOT NULL,
    destino_cfop int4 NOT NULL,
    cst text,
    csosn text
);
