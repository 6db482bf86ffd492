-- Tables of schema nsview: those the entity classes map (columns typed as their properties) and
-- those the given SQL reads (columns as that SQL names them).

CREATE TABLE nsview.analisesdinamicasdedados (
    analisedinamicadedados uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    nome text,
    nsview_id uuid NOT NULL,
    lastupdate timestamp
);

CREATE TABLE nsview.views (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    view_name text,
    view_sistema int2 NOT NULL,
    view_script text,
    lastupdate timestamp
);
