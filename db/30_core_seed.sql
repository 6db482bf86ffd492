-- Seed of the core: the login ADMIN (password "admin", stored as the login code encodes it; its
-- database role <database>_admin comes from db/load.sh), its profile, one grupo empresarial with
-- one empresa and one estabelecimento, and one set (conjunto) of each register type for it.
-- No licence rows: ns.configuracoes campos 43/44 stay empty.
INSERT INTO ns.gruposempresariais (grupoempresarial, codigo, descricao)
VALUES ('6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01', '01', 'Grupo Exemplo');

INSERT INTO ns.empresas (empresa, grupoempresarial, codigo, razaosocial, descricao, tipoidentificacao, raizcnpj, ordemcnpj)
VALUES ('6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a02', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01', '01', 'Empresa Exemplo Ltda', 'Empresa Exemplo', 1, '12345678', '0001');

INSERT INTO ns.estabelecimentos (estabelecimento, codigo, descricao, empresa, raizcnpj, ordemcnpj, nomefantasia)
VALUES ('6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03', '0101', 'Matriz', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a02', '12345678', '0001', 'Exemplo Locações');

INSERT INTO ns.conjuntos (conjunto, codigo, descricao, cadastro)
SELECT gen_random_uuid(), lpad(t::text, 2, '0'), 'Conjunto padrão', t FROM generate_series(0, 16) t;
INSERT INTO ns.estabelecimentosconjuntos (estabelecimento, conjunto)
SELECT '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a03', conjunto FROM ns.conjuntos;

INSERT INTO ns.perfisusuario (perfilusuario, nome, descricao)
VALUES ('6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a04', 'ADMINISTRADOR', 'Administrador do sistema');

INSERT INTO ns.usuarios (usuario, login, nome, situacao, senha, ultimogrupo, perfilusuario)
VALUES ('6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a05', 'ADMIN', 'Administrador', 0,
        '422747-357911-127718-22577-317430-285343-1331-1000-', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01', '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a04');
