-- Tables of the IRManager database; DBFactory runs this file at each connection, so only the
-- missing ones are created.
CREATE TABLE IF NOT EXISTS Categories (
    numero INTEGER PRIMARY KEY AUTOINCREMENT,
    code TEXT,
    libelle TEXT
);

CREATE TABLE IF NOT EXISTS Icones (
    numero INTEGER PRIMARY KEY AUTOINCREMENT,
    code TEXT,
    libelle TEXT,
    uri TEXT
);

CREATE TABLE IF NOT EXISTS IRCodes (
    numero INTEGER PRIMARY KEY AUTOINCREMENT,
    fk_categories INTEGER REFERENCES Categories (numero),
    fk_icones INTEGER REFERENCES Icones (numero),
    nom TEXT UNIQUE,
    code TEXT,
    code2 TEXT,
    code3 TEXT,
    codestop TEXT,
    libelle TEXT,
    flag INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS modes (
    numero INTEGER PRIMARY KEY AUTOINCREMENT,
    code TEXT,
    libelle TEXT
);

CREATE TABLE IF NOT EXISTS positions (
    numero INTEGER PRIMARY KEY AUTOINCREMENT,
    positionX INTEGER,
    positionY INTEGER
);

CREATE TABLE IF NOT EXISTS Composants (
    numero INTEGER PRIMARY KEY AUTOINCREMENT,
    fk_ircodes INTEGER REFERENCES IRCodes (numero),
    fk_positions INTEGER REFERENCES positions (numero),
    fk_modes INTEGER REFERENCES modes (numero)
);

CREATE TABLE IF NOT EXISTS IRGroupes (
    numero INTEGER PRIMARY KEY AUTOINCREMENT,
    nom TEXT UNIQUE,
    libelle TEXT
);

-- One row a code of a group, in sending order: the index keeps a group's links in the order they
-- were written.
CREATE TABLE IF NOT EXISTS IRCodes_IRGroupes (
    numero INTEGER PRIMARY KEY AUTOINCREMENT,
    fk_ircodes INTEGER NOT NULL REFERENCES IRCodes (numero),
    fk_irgroupes INTEGER NOT NULL REFERENCES IRGroupes (numero)
);

CREATE INDEX IF NOT EXISTS ix_IRCodes_IRGroupes_fk_irgroupes ON IRCodes_IRGroupes (fk_irgroupes, numero);
