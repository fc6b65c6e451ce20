#!/usr/bin/env bash
# Creates the AutoScale database and its user (the connection string in App.config), then loads
# the schema and seed rows. Run as a user that may administer the local MariaDB (root).
set -euo pipefail
cd "$(dirname "$0")"
mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS AutoScale CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'autoscale'@'%' IDENTIFIED BY 'autoscale';
CREATE USER IF NOT EXISTS 'autoscale'@'localhost' IDENTIFIED BY 'autoscale';
GRANT ALL ON AutoScale.* TO 'autoscale'@'%';
GRANT ALL ON AutoScale.* TO 'autoscale'@'localhost';
FLUSH PRIVILEGES;
SQL
mariadb AutoScale < AutoScale.sql
