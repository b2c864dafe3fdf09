-- Tables of the traffic ticker database: mariadb superticker < src/schema.sql
CREATE TABLE IF NOT EXISTS traffic_type (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(64) NOT NULL
);

CREATE TABLE IF NOT EXISTS traffic_report (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255) NOT NULL,
    broadcastName VARCHAR(255) NOT NULL,
    hubID INT NULL,
    sourceID INT NOT NULL
);

CREATE TABLE IF NOT EXISTS traffic (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    roadName VARCHAR(255) NOT NULL,
    placeName VARCHAR(255) NOT NULL,
    output TINYINT NOT NULL,
    typeID INT NOT NULL,
    updateText TEXT NOT NULL,
    route VARCHAR(255) NOT NULL,
    datafeedChar VARCHAR(64) NULL,
    sourceID INT NOT NULL,
    severity INT NOT NULL,
    reportID INT NOT NULL,
    currentDriveTime INT NULL,
    normalDriveTime INT NULL
);

CREATE TABLE IF NOT EXISTS sr_users_hub (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    hub_name VARCHAR(255) NOT NULL UNIQUE
);

CREATE TABLE IF NOT EXISTS agent_status (
    moduleName VARCHAR(64) PRIMARY KEY,
    ok TINYINT(1) NOT NULL,
    message TEXT NOT NULL,
    intervalMinutes INT NOT NULL,
    lastBeat DATETIME NOT NULL
);

CREATE TABLE IF NOT EXISTS sources (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255) NOT NULL UNIQUE,
    provider VARCHAR(255) NOT NULL,
    type VARCHAR(32) NOT NULL,
    url VARCHAR(255) NOT NULL
);
