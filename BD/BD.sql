-- Base de datos de la gestión de recursos (MariaDB, utf8mb4): tablas, vista VREC_CodigoRecurso y filas de sistema.
-- Se carga en una base de datos vacía (bd.sh); puede volver a cargarse sin error.
SET NAMES utf8mb4;

-- Personas y sus papeles (trabajador, cliente, contacto, empleado de contrata)
CREATE TABLE IF NOT EXISTS PAC_Imagen (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Nombre VARCHAR(100) NULL,
    Imagen LONGBLOB NULL,
    Icono32 BLOB NULL
);

CREATE TABLE IF NOT EXISTS PAC_Persona (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Nombre VARCHAR(100) NULL,
    Apellidos VARCHAR(150) NULL,
    NombreCompleto VARCHAR(255) AS (TRIM(CONCAT_WS(' ', NULLIF(Nombre, ''), NULLIF(Apellidos, '')))) STORED
);

CREATE TABLE IF NOT EXISTS TRA_Trabajador (
    IDPersona INT PRIMARY KEY,
    IDUsuario INT NULL,
    CONSTRAINT FK_TRA_Trabajador_Persona FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID)
);

CREATE TABLE IF NOT EXISTS CLI_Cliente (
    IDPersona INT PRIMARY KEY,
    CONSTRAINT FK_CLI_Cliente_Persona FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID)
);

CREATE TABLE IF NOT EXISTS CLI_Contacto (
    IDPersona INT PRIMARY KEY,
    CONSTRAINT FK_CLI_Contacto_Persona FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID)
);

CREATE TABLE IF NOT EXISTS CTT_Contrata (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Nombre VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS CTT_Empleado (
    IDPersona INT PRIMARY KEY,
    IDContrata INT NULL,
    CONSTRAINT FK_CTT_Empleado_Persona FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID),
    CONSTRAINT FK_CTT_Empleado_Contrata FOREIGN KEY (IDContrata) REFERENCES CTT_Contrata (ID)
);

-- Vehículos (los de una contrata tienen IDContrata)
CREATE TABLE IF NOT EXISTS VIS_Vehiculo (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Matricula VARCHAR(20) NOT NULL,
    IDContrata INT NULL,
    CONSTRAINT FK_VIS_Vehiculo_Contrata FOREIGN KEY (IDContrata) REFERENCES CTT_Contrata (ID)
);

-- Zonas
CREATE TABLE IF NOT EXISTS PLA_TipoZona (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Nombre VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS PLA_Zona (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Nombre VARCHAR(100) NOT NULL,
    IDTipoZona INT NOT NULL,
    CONSTRAINT FK_PLA_Zona_TipoZona FOREIGN KEY (IDTipoZona) REFERENCES PLA_TipoZona (ID)
);

-- Tipos y estados de recurso
CREATE TABLE IF NOT EXISTS REC_TipoEstadoRecurso (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Nombre VARCHAR(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS REC_TipoRecurso (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Nombre VARCHAR(100) NOT NULL,
    Referencia VARCHAR(100) NULL,
    Descripcion VARCHAR(255) NULL,
    AsignableATrabajador TINYINT(1) NOT NULL DEFAULT 0,
    AsignableACliente TINYINT(1) NOT NULL DEFAULT 0,
    AsignableAContacto TINYINT(1) NOT NULL DEFAULT 0,
    AsignableAVehiculo TINYINT(1) NOT NULL DEFAULT 0,
    AsignableAContrata TINYINT(1) NOT NULL DEFAULT 0,
    AsignableARecurso TINYINT(1) NOT NULL DEFAULT 0,
    Instalable TINYINT(1) NOT NULL DEFAULT 0,
    Gestionable TINYINT(1) NOT NULL DEFAULT 1,
    SoloLectura TINYINT(1) NOT NULL DEFAULT 0,
    DispositivoIP TINYINT(1) NOT NULL DEFAULT 0,
    TagLocalizacion TINYINT(1) NOT NULL DEFAULT 0,
    VersionTipoRecurso INT NULL,
    IDImagen INT NULL,
    -- clase de PAComun.ConfiguracionRecursosXML con la que se guarda REC_Recurso.Configuracion
    ClaseXML VARCHAR(50) NULL,
    CONSTRAINT FK_REC_TipoRecurso_Imagen FOREIGN KEY (IDImagen) REFERENCES PAC_Imagen (ID)
);

-- Tipos de recurso a los que se puede asociar (conectar) un recurso de cada tipo
CREATE TABLE IF NOT EXISTS REC_TipoRecursoPadre (
    IDTipoRecurso INT NOT NULL,
    IDTipoRecursoPadre INT NOT NULL,
    PRIMARY KEY (IDTipoRecurso, IDTipoRecursoPadre),
    CONSTRAINT FK_REC_TipoRecursoPadre_Tipo FOREIGN KEY (IDTipoRecurso) REFERENCES REC_TipoRecurso (ID),
    CONSTRAINT FK_REC_TipoRecursoPadre_Padre FOREIGN KEY (IDTipoRecursoPadre) REFERENCES REC_TipoRecurso (ID)
);

-- Tipos de recurso que son lectores de accesos (zonas de origen y destino anti-passback)
CREATE TABLE IF NOT EXISTS ACC_TipoRecursoLector (
    IDTipoRecurso INT PRIMARY KEY,
    CONSTRAINT FK_ACC_TipoRecursoLector_Tipo FOREIGN KEY (IDTipoRecurso) REFERENCES REC_TipoRecurso (ID)
);

-- Recursos
CREATE TABLE IF NOT EXISTS REC_Recurso (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    IDTipoRecurso INT NOT NULL,
    IDTipoEstadoRecurso INT NOT NULL,
    NSerie VARCHAR(50) NOT NULL,
    Nombre VARCHAR(100) NULL,
    Descripcion VARCHAR(255) NULL,
    Observaciones TEXT NULL,
    -- configuración del tipo, en XML (XmlSerializer de la clase REC_TipoRecurso.ClaseXML)
    Configuracion MEDIUMTEXT NULL,
    IDPersona INT NULL,
    IDVehiculo INT NULL,
    IDZona INT NULL,
    IDRecursoPadre INT NULL,
    CONSTRAINT FK_REC_Recurso_Tipo FOREIGN KEY (IDTipoRecurso) REFERENCES REC_TipoRecurso (ID),
    CONSTRAINT FK_REC_Recurso_Estado FOREIGN KEY (IDTipoEstadoRecurso) REFERENCES REC_TipoEstadoRecurso (ID),
    CONSTRAINT FK_REC_Recurso_Persona FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID),
    CONSTRAINT FK_REC_Recurso_Vehiculo FOREIGN KEY (IDVehiculo) REFERENCES VIS_Vehiculo (ID),
    CONSTRAINT FK_REC_Recurso_Zona FOREIGN KEY (IDZona) REFERENCES PLA_Zona (ID),
    CONSTRAINT FK_REC_Recurso_Padre FOREIGN KEY (IDRecursoPadre) REFERENCES REC_Recurso (ID)
);

CREATE TABLE IF NOT EXISTS REC_HistoricoEstadoRecurso (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    IDRecurso INT NOT NULL,
    IDTipoEstadoRecurso INT NOT NULL,
    Fecha DATETIME(3) NOT NULL,
    Observaciones TEXT NULL,
    CONSTRAINT FK_REC_HistoricoEstado_Recurso FOREIGN KEY (IDRecurso) REFERENCES REC_Recurso (ID),
    CONSTRAINT FK_REC_HistoricoEstado_Estado FOREIGN KEY (IDTipoEstadoRecurso) REFERENCES REC_TipoEstadoRecurso (ID)
);

-- Una asignación dura hasta la siguiente fila del recurso (una liberación no tiene persona ni vehículo)
CREATE TABLE IF NOT EXISTS REC_HistoricoAsignacionRecurso (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Fecha DATETIME(3) NOT NULL,
    IDPersona INT NULL,
    IDRecurso INT NOT NULL,
    IDVehiculo INT NULL,
    Observaciones TEXT NULL,
    CONSTRAINT FK_REC_HistoricoAsignacion_Persona FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID),
    CONSTRAINT FK_REC_HistoricoAsignacion_Recurso FOREIGN KEY (IDRecurso) REFERENCES REC_Recurso (ID),
    CONSTRAINT FK_REC_HistoricoAsignacion_Vehiculo FOREIGN KEY (IDVehiculo) REFERENCES VIS_Vehiculo (ID)
);

CREATE TABLE IF NOT EXISTS REC_TipoIncidencia (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Nombre VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS REC_Incidencia (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    IDRecurso INT NOT NULL,
    IDTipoIncidencia INT NULL,
    FechaInicio DATETIME(3) NOT NULL,
    FechaUltimoMensaje DATETIME(3) NULL,
    Contador INT NOT NULL DEFAULT 1,
    Observaciones TEXT NULL,
    FechaFinalizacion DATETIME(3) NULL,
    IDTrabajadorFinalizador INT NULL,
    CONSTRAINT FK_REC_Incidencia_Recurso FOREIGN KEY (IDRecurso) REFERENCES REC_Recurso (ID),
    CONSTRAINT FK_REC_Incidencia_Tipo FOREIGN KEY (IDTipoIncidencia) REFERENCES REC_TipoIncidencia (ID),
    CONSTRAINT FK_REC_Incidencia_Trabajador FOREIGN KEY (IDTrabajadorFinalizador) REFERENCES TRA_Trabajador (IDPersona)
);

-- Zonas de origen y destino de los lectores de accesos
CREATE TABLE IF NOT EXISTS ACC_Lector_ZonasAcceso (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    IDRecurso INT NOT NULL,
    IDZona INT NOT NULL,
    IDZonaDestino INT NULL,
    CONSTRAINT FK_ACC_Lector_ZonasAcceso_Recurso FOREIGN KEY (IDRecurso) REFERENCES REC_Recurso (ID),
    CONSTRAINT FK_ACC_Lector_ZonasAcceso_Zona FOREIGN KEY (IDZona) REFERENCES PLA_Zona (ID),
    CONSTRAINT FK_ACC_Lector_ZonasAcceso_ZonaDestino FOREIGN KEY (IDZonaDestino) REFERENCES PLA_Zona (ID)
);

-- Última descarga de cada terminal
CREATE TABLE IF NOT EXISTS SAT_TerminalUltimaDescarga (
    IDRecurso INT PRIMARY KEY,
    FechaUltimaDescarga DATETIME(3) NULL,
    CONSTRAINT FK_SAT_TerminalUltimaDescarga_Recurso FOREIGN KEY (IDRecurso) REFERENCES REC_Recurso (ID)
);

-- Configuración del núcleo (una fila): ConjuntoRecursosAUtilizar = valor de PGConfiguracionNucleo.ConjuntoRecursos
CREATE TABLE IF NOT EXISTS PG_ConfiguracionNucleo (
    ID INT PRIMARY KEY,
    ConjuntoRecursosAUtilizar INT NOT NULL DEFAULT 0
);

-- Código (el elemento CodigoRFID de la configuración XML) de cada recurso que lo tiene
CREATE OR REPLACE VIEW VREC_CodigoRecurso AS
    SELECT r.ID AS IDRecurso, r.IDTipoRecurso, ExtractValue(r.Configuracion, '//CodigoRFID') AS Codigo
    FROM REC_Recurso r
    WHERE r.Configuracion IS NOT NULL AND ExtractValue(r.Configuracion, '//CodigoRFID') <> '';

-- Filas de sistema

INSERT IGNORE INTO PG_ConfiguracionNucleo (ID, ConjuntoRecursosAUtilizar) VALUES (1, 0);

INSERT IGNORE INTO REC_TipoEstadoRecurso (ID, Nombre) VALUES
    (-1, 'Nuevo'), (1, 'Activo'), (2, 'Averiado'), (3, 'En reparación'), (4, 'Baja');

INSERT IGNORE INTO PLA_TipoZona (ID, Nombre) VALUES (-1, 'Puerta');

INSERT IGNORE INTO REC_TipoIncidencia (ID, Nombre) VALUES
    (-1, 'Batería baja'), (-2, 'Sin comunicación'), (-3, 'Alarma');

-- Imagen en blanco (PNG 32x32 transparente) de cada tipo de sistema: su ID es el del tipo
SET @png = 0x89504E470D0A1A0A0000000D4948445200000020000000200806000000737A7AF40000001A4944415478DAEDC101010000008220FFAF6E484001000000EF0610200001C9B5C3B10000000049454E44AE426082;
INSERT IGNORE INTO PAC_Imagen (ID, Nombre, Imagen, Icono32) VALUES
    (-1, 'Teléfono DECT', @png, @png), (-2, 'Tarjeta RFID', @png, @png), (-3, 'Lector de rondas UCR', @png, @png),
    (-4, 'Terminal', @png, @png), (-5, 'Lector ZKTeco', @png, @png), (-31, 'TAG UHF de vehículo', @png, @png),
    (-78, 'Tarjeta MiFare', @png, @png), (-84, 'TAG de localización Wi-Fi', @png, @png),
    (-85, 'TAG de localización BLE', @png, @png), (-100, 'TAG de localización', @png, @png),
    (-101, 'TAG de localización con pulsador', @png, @png), (-102, 'Pulsera de localización', @png, @png);

-- Tipos de sistema (REC_TipoRecurso.EnumTipoSistema)
INSERT IGNORE INTO REC_TipoRecurso (ID, Nombre, Referencia, Descripcion, AsignableATrabajador, AsignableACliente,
    AsignableAContacto, AsignableAVehiculo, AsignableAContrata, AsignableARecurso, Instalable, DispositivoIP,
    TagLocalizacion, VersionTipoRecurso, IDImagen, ClaseXML) VALUES
    (-1, 'Teléfono DECT', 'Teléfono DECT', 'Teléfono inalámbrico DECT', 1, 0, 1, 0, 1, 0, 0, 0, 0, -1, -1, 'Telefono_DECT'),
    (-2, 'Tarjeta RFID', 'Tarjeta RFID', 'Tarjeta o llavero RFID', 1, 1, 1, 0, 1, 0, 0, 0, 0, -1, -2, 'Dispositivo_RFID'),
    (-3, 'Lector de rondas UCR', 'UCR', 'Unidad de control de rondas', 1, 0, 0, 0, 1, 0, 0, 0, 0, -1, -3, 'Dispositivo_UCR'),
    (-4, 'Terminal', 'Terminal', 'Terminal de control de accesos y presencia', 0, 0, 0, 0, 0, 0, 1, 1, 0, -1, -4, NULL),
    (-5, 'Lector ZKTeco', 'Lector ZKTeco', 'Lector ZKTeco de accesos o de presencia', 0, 0, 0, 0, 0, 1, 1, 1, 0, -1, -5, 'LectorZKTeco'),
    (-31, 'TAG UHF de vehículo', 'TAG vehículo', 'TAG UHF para vehículos', 0, 0, 0, 1, 0, 0, 0, 0, 0, -1, -31, 'TAG_Vehiculos'),
    (-78, 'Tarjeta MiFare', 'Tarjeta MiFare', 'Tarjeta MiFare', 1, 1, 1, 0, 1, 0, 0, 0, 0, -1, -78, 'Dispositivo_MiFare'),
    (-84, 'TAG de localización Wi-Fi', 'TAG Wi-Fi', 'TAG de localización Wi-Fi', 1, 0, 1, 0, 1, 0, 0, 0, 1, -1, -84, 'TAG_Localizacion'),
    (-85, 'TAG de localización BLE', 'TAG BLE', 'TAG de localización Bluetooth de baja energía', 1, 0, 1, 0, 1, 0, 0, 0, 1, -1, -85, 'TAG_Localizacion'),
    (-100, 'TAG de localización', 'TAG localización', 'TAG de localización', 1, 0, 1, 0, 1, 0, 0, 0, 1, -1, -100, 'TAG_Localizacion'),
    (-101, 'TAG de localización con pulsador', 'TAG pulsador', 'TAG de localización con pulsador de alarma', 1, 0, 1, 0, 1, 0, 0, 0, 1, -1, -101, 'TAG_Localizacion'),
    (-102, 'Pulsera de localización', 'Pulsera', 'Pulsera de localización', 1, 0, 1, 0, 1, 0, 0, 0, 1, -1, -102, 'TAG_Localizacion');

-- Los lectores ZKTeco se conectan a un terminal; son lectores de accesos
INSERT IGNORE INTO REC_TipoRecursoPadre (IDTipoRecurso, IDTipoRecursoPadre) VALUES (-5, -4);
INSERT IGNORE INTO ACC_TipoRecursoLector (IDTipoRecurso) VALUES (-5);
