#!/usr/bin/env bash
# Prepara MariaDB su questa macchina per HCAM e BBSP: avvia il server se nessuno risponde,
# crea i database pattern, prediction e sequence, l'utente hcam e lo schema,
# poi carica i dati segnaposto (placeholder.sql: NON le statistiche originali).
set -euo pipefail
cd "$(dirname "$0")"

if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start
fi
mariadb < schema.sql
mariadb < placeholder.sql
echo "Database pronti"
