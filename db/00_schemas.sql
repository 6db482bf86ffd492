-- Schemas of the system's database.
CREATE SCHEMA ns;
CREATE SCHEMA crm;
CREATE SCHEMA locacoes;
CREATE SCHEMA servicos;
CREATE SCHEMA estoque;
CREATE SCHEMA financas;
CREATE SCHEMA nsview;

-- What every schema.api_* function returns: (f(arg)).mensagem holds {"Codigo":"OK"|"ERRO","Mensagem":...}.
CREATE TYPE ns.api_resultado AS (mensagem json);
