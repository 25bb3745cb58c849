#!/bin/bash
# Prepara la base de datos MariaDB: arranca el servidor si no está en marcha, crea el usuario recursos/recursos
# y crea la base de datos (GestionRecursos por defecto) desde BD/BD.sql si no existe.
# Uso: bash bd.sh [--recrear] [NombreBaseDeDatos]     (--recrear: la borra y la vuelve a crear)
set -e
cd "$(dirname "$0")"
RECREAR=0
if [ "$1" = "--recrear" ]; then RECREAR=1; shift; fi
NOMBRE="${1:-GestionRecursos}"

if ! mysqladmin ping --silent &>/dev/null; then
    service mariadb start >/dev/null 2>&1 || {
        mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
        (mysqld_safe >/dev/null 2>&1 &)
    }
    for i in $(seq 60); do mysqladmin ping --silent &>/dev/null && break; sleep 1; done
    mysqladmin ping --silent &>/dev/null || { echo "MariaDB no arranca" >&2; exit 1; }
fi

mysql -e "CREATE USER IF NOT EXISTS 'recursos'@'localhost' IDENTIFIED BY 'recursos';
          GRANT ALL PRIVILEGES ON \`$NOMBRE\`.* TO 'recursos'@'localhost';"
[ $RECREAR = 1 ] && mysql -e "DROP DATABASE IF EXISTS \`$NOMBRE\`;"
if [ -z "$(mysql -N -e "SHOW DATABASES LIKE '$NOMBRE';")" ]; then
    mysql -e "CREATE DATABASE \`$NOMBRE\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;"
    mysql "$NOMBRE" < BD/BD.sql
    echo "Base de datos $NOMBRE creada"
fi
