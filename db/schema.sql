-- Schema dei database di HCAM e BBSP (MariaDB).
-- pattern:    S0-S56, H0-H57, L0-L41 (type, fi, psi, amino) letti da Patterns.cs;
--             Triple_CritH (triple); Strand_X, Helix_X, Loop_X (triple, count) e
--             StrandCoppie_X, HelixCoppie_X, LoopCoppie_X (pair, count) per ogni residuo X.
-- sequence:   Global e legenda, letti da BBSP.
-- prediction: vuoto; Stampa.DataBase vi crea una tabella per ogni predizione.
-- Le colonne sono nell'ordine in cui il codice le legge dopo SELECT *.

CREATE DATABASE IF NOT EXISTS pattern;
CREATE DATABASE IF NOT EXISTS prediction;
CREATE DATABASE IF NOT EXISTS sequence;

CREATE USER IF NOT EXISTS 'hcam'@'localhost' IDENTIFIED BY 'hcam';
CREATE USER IF NOT EXISTS 'hcam'@'127.0.0.1' IDENTIFIED BY 'hcam';
GRANT ALL ON pattern.* TO 'hcam'@'localhost', 'hcam'@'127.0.0.1';
GRANT ALL ON prediction.* TO 'hcam'@'localhost', 'hcam'@'127.0.0.1';
GRANT ALL ON sequence.* TO 'hcam'@'localhost', 'hcam'@'127.0.0.1';

USE pattern;

CREATE TABLE IF NOT EXISTS Triple_CritH (triple CHAR(3) NOT NULL);

DELIMITER //
BEGIN NOT ATOMIC
    DECLARE residui CHAR(20) DEFAULT 'ACDEFGHIKLMNPQRSTVWY';
    DECLARE x CHAR(1);
    DECLARE tipo VARCHAR(6);
    FOR i IN 0..57 DO
        IF i < 57 THEN
            EXECUTE IMMEDIATE CONCAT('CREATE TABLE IF NOT EXISTS S', i, ' (type INT NOT NULL, fi DOUBLE NOT NULL, psi DOUBLE NOT NULL, amino VARCHAR(4) NOT NULL)');
        END IF;
        EXECUTE IMMEDIATE CONCAT('CREATE TABLE IF NOT EXISTS H', i, ' (type INT NOT NULL, fi DOUBLE NOT NULL, psi DOUBLE NOT NULL, amino VARCHAR(4) NOT NULL)');
        IF i < 42 THEN
            EXECUTE IMMEDIATE CONCAT('CREATE TABLE IF NOT EXISTS L', i, ' (type INT NOT NULL, fi DOUBLE NOT NULL, psi DOUBLE NOT NULL, amino VARCHAR(4) NOT NULL)');
        END IF;
    END FOR;
    FOR k IN 1..20 DO
        SET x = SUBSTRING(residui, k, 1);
        FOR t IN 1..3 DO
            SET tipo = ELT(t, 'Strand', 'Helix', 'Loop');
            EXECUTE IMMEDIATE CONCAT('CREATE TABLE IF NOT EXISTS ', tipo, '_', x, ' (triple CHAR(3) NOT NULL, count INT NOT NULL)');
            EXECUTE IMMEDIATE CONCAT('CREATE TABLE IF NOT EXISTS ', tipo, 'Coppie_', x, ' (pair CHAR(2) NOT NULL, count INT NOT NULL)');
        END FOR;
    END FOR;
END//
DELIMITER ;

USE sequence;

CREATE TABLE IF NOT EXISTS Global (ID INT NOT NULL PRIMARY KEY, Sequence TEXT NOT NULL, Class VARCHAR(20) NOT NULL,
    PDB VARCHAR(10) NOT NULL, Inizio INT NOT NULL);
CREATE TABLE IF NOT EXISTS legenda (Subclass VARCHAR(20) NOT NULL PRIMARY KEY, StructuralClass VARCHAR(100) NOT NULL);
