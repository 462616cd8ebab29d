-- VALORI SEGNAPOSTO, NON le statistiche originali del laboratorio.
-- Servono solo perché HCAM e BBSP girino: un conteggio per ogni tripla e coppia,
-- calcolato da un hash (CRC32) della tripla o della coppia; qualche tripla in Triple_CritH;
-- poche righe in S0, H0 e L0 che trovano un riscontro nella sequenza d'esempio del README
-- (ubiquitina): strand in RLI (Indice 41-43), elica in STLH (64-67), loop in GKQ (46-48).
-- Per predizioni vere sostituirli con i dati originali.

USE pattern;

CREATE TEMPORARY TABLE aa (r CHAR(1) NOT NULL);
INSERT INTO aa VALUES ('A'),('C'),('D'),('E'),('F'),('G'),('H'),('I'),('K'),('L'),
    ('M'),('N'),('P'),('Q'),('R'),('S'),('T'),('V'),('W'),('Y');

DELIMITER //
BEGIN NOT ATOMIC
    DECLARE tipo VARCHAR(6);
    FOR c IN (SELECT r FROM aa) DO
        FOR t IN 1..3 DO
            SET tipo = ELT(t, 'Strand', 'Helix', 'Loop');
            EXECUTE IMMEDIATE CONCAT('DELETE FROM ', tipo, '_', c.r);
            EXECUTE IMMEDIATE CONCAT('INSERT INTO ', tipo, '_', c.r, ' SELECT CONCAT(a.r, ''', c.r, ''', b.r), ',
                'CRC32(CONCAT(''', tipo, ''', a.r, ''', c.r, ''', b.r)) % 500 + 1 FROM aa a, aa b');
            EXECUTE IMMEDIATE CONCAT('DELETE FROM ', tipo, 'Coppie_', c.r);
            EXECUTE IMMEDIATE CONCAT('INSERT INTO ', tipo, 'Coppie_', c.r, ' SELECT CONCAT(''', c.r, ''', b.r), ',
                'CRC32(CONCAT(''', tipo, ''', ''', c.r, ''', b.r)) % 500 + 1 FROM aa b');
        END FOR;
    END FOR;
END//
DELIMITER ;

DELETE FROM Triple_CritH;
INSERT INTO Triple_CritH VALUES ('KAK'), ('AKI'), ('EAL'), ('LKK');

-- type 1 = riga confrontata; amino = posizione nel pattern (S0, S1, ...)
DELETE FROM S0;
INSERT INTO S0 VALUES (0, -2.6, -1.9, 'S0'), (1, -0.7, -0.58, 'S1'), (1, 0.4, 0.9, 'S2'),
    (1, 1.4, 1.9, 'S3'), (0, 2.2, 2.8, 'S4');
DELETE FROM H0;
INSERT INTO H0 VALUES (0, -3.0, -2.5, 'S0'), (1, -1.1, -0.95, 'S1'), (1, -0.9, -0.84, 'S2'),
    (1, 0.3, 0.8, 'S3'), (1, 1.3, 1.8, 'S4'), (0, 2.2, 2.8, 'S5');
DELETE FROM L0;
INSERT INTO L0 VALUES (1, -0.7, -0.6, 'S0'), (1, -0.5, -0.4, 'S1'), (1, -1.6, -0.45, 'S2');
