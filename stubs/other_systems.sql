-- Stand-in for the databases of the other systems that the site reads: the users' OM database (odin_om), the DP
-- gateway (dpgateway) and WebAdmin (webadmin), each with the one procedure the site calls and the columns it reads.
CREATE DATABASE IF NOT EXISTS odin_om;
CREATE DATABASE IF NOT EXISTS dpgateway;
CREATE DATABASE IF NOT EXISTS webadmin;

DROP TABLE IF EXISTS odin_om.tblDPAccount, dpgateway.tblDPBank, webadmin.tblDP;
CREATE TABLE odin_om.tblDPAccount (nUserId INT, nGroupId INT, sDPId VARCHAR(20), sDPBankId VARCHAR(20));
CREATE TABLE dpgateway.tblDPBank (sDPBankId VARCHAR(20), sDPBankName VARCHAR(100), bActive BOOLEAN);
CREATE TABLE webadmin.tblDP (sDPId VARCHAR(20), sDPName VARCHAR(100), sDPBankId VARCHAR(20));

DROP PROCEDURE IF EXISTS odin_om.stp_GetODINDPGatewayDetails;
DROP PROCEDURE IF EXISTS dpgateway.stp_GetActiveDPDetails;
DROP PROCEDURE IF EXISTS webadmin.stp_WAGetDPList;
DELIMITER //
CREATE PROCEDURE odin_om.stp_GetODINDPGatewayDetails(IN p_sDPId VARCHAR(20), IN p_nUserId INT, IN p_nGroupId INT)
BEGIN
    SELECT sDPId, sDPBankId FROM odin_om.tblDPAccount
    WHERE nUserId = p_nUserId AND nGroupId = p_nGroupId AND (p_sDPId = '' OR sDPId = p_sDPId);
END //
CREATE PROCEDURE dpgateway.stp_GetActiveDPDetails()
BEGIN
    SELECT sDPBankId, sDPBankName FROM dpgateway.tblDPBank WHERE bActive = 1;
END //
CREATE PROCEDURE webadmin.stp_WAGetDPList(IN p_sDPId VARCHAR(20), IN p_sDPName VARCHAR(100), IN p_sDPBankId VARCHAR(20),
    IN p_nPageRefCursor INT, IN p_sSortColumn VARCHAR(50), IN p_sSortOrder VARCHAR(10), IN p_nCompany INT,
    IN p_sStatus VARCHAR(10), IN p_sPageIndex VARCHAR(10))
BEGIN
    SELECT sDPId AS `DP Id`, sDPName AS `DP Name`, sDPBankId AS `DP Bank Id` FROM webadmin.tblDP
    WHERE (p_sDPId = '' OR sDPId = p_sDPId) AND (p_sDPBankId = '' OR sDPBankId = p_sDPBankId);
END //
DELIMITER ;

-- 1001's DP maps to an allowed active bank; 1003's and 1004's DP maps to none.
INSERT INTO odin_om.tblDPAccount VALUES
    (1001, 1, ' in300001 ', NULL), (1003, 2, 'IN309999', NULL), (1004, 2, 'IN300002', NULL);
INSERT INTO dpgateway.tblDPBank VALUES ('B1', 'First Bank', 1), ('B2', 'Second Bank', 1), ('B3', 'Third Bank', 1), ('B4', 'Closed Bank', 0);
INSERT INTO webadmin.tblDP VALUES ('IN300001', 'First DP', 'B1'), ('IN300002', 'Second DP', 'B4');
