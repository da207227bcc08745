-- The site database: the menu, the products and the users, with the procedures the site calls.
CREATE DATABASE IF NOT EXISTS inetnet;
USE inetnet;

DROP TABLE IF EXISTS tblMenu, tblProduct, tblUser, tblUserProduct, tblUserPTNType;

CREATE TABLE tblMenu (
    nMenuId INT NOT NULL,
    nParentId INT NOT NULL,
    nLevel INT NOT NULL,
    nSequence INT NOT NULL,
    nProductId INT NOT NULL,
    cDevice CHAR(1) NOT NULL,       -- W web, M mobile, T tab
    cAppMode CHAR(1) NOT NULL,      -- B both, R login mode 1, S other login modes
    sDisplayName VARCHAR(100) NOT NULL,
    sJScriptFunct VARCHAR(500) NOT NULL DEFAULT '',
    sAlliedJScriptFunct VARCHAR(500) NOT NULL DEFAULT '',
    sIndentFlag CHAR(1) NOT NULL DEFAULT 'N',
    PRIMARY KEY (nMenuId, cDevice)
);

CREATE TABLE tblProduct (
    nProductId INT NOT NULL PRIMARY KEY,
    sProductName VARCHAR(100) NOT NULL
);

CREATE TABLE tblUser (
    nUserId INT NOT NULL,
    nGroupId INT NOT NULL,
    sUserCode VARCHAR(20) NOT NULL,
    sGroupCode VARCHAR(20) NOT NULL,
    bOdinUser BOOLEAN NOT NULL,
    nLoginMode INT NOT NULL,
    sVendorId VARCHAR(10) NOT NULL,
    sNewsVendorId VARCHAR(10) NOT NULL,
    sManagerVersion VARCHAR(10) NOT NULL,
    nProductAllowed INT NOT NULL,   -- product bit mask; bit 3 is bonds
    bDPHoldStatus BOOLEAN NOT NULL,
    sOMConString VARCHAR(200) NOT NULL,
    sOMIP VARCHAR(50) NOT NULL,
    sSessionId VARCHAR(50) NOT NULL,
    PRIMARY KEY (nUserId, nGroupId)
);

CREATE TABLE tblUserProduct (
    nUserId INT NOT NULL,
    nGroupId INT NOT NULL,
    nProductId INT NOT NULL,
    PRIMARY KEY (nUserId, nGroupId, nProductId)
);

CREATE TABLE tblUserPTNType (
    nUserId INT NOT NULL,
    nGroupId INT NOT NULL,
    nPTNTypeId INT NOT NULL
);

DROP PROCEDURE IF EXISTS stp_GetMenuDetails;
DROP PROCEDURE IF EXISTS stp_GetUserDetails;
DROP PROCEDURE IF EXISTS stp_GetUserPTNType;
DROP PROCEDURE IF EXISTS stp_GetSessionId;
DELIMITER //
CREATE PROCEDURE stp_GetMenuDetails()
BEGIN
    SELECT nMenuId, nParentId, nLevel, nSequence, nProductId, cDevice, cAppMode, sDisplayName, sJScriptFunct,
        sAlliedJScriptFunct, sIndentFlag
    FROM tblMenu;
    SELECT nProductId, sProductName FROM tblProduct;
END //
CREATE PROCEDURE stp_GetUserDetails(IN p_nUserId INT, IN p_nGroupId INT)
BEGIN
    SELECT * FROM tblUser WHERE nUserId = p_nUserId AND nGroupId = p_nGroupId;
    SELECT up.nProductId, p.sProductName
    FROM tblUserProduct up JOIN tblProduct p ON p.nProductId = up.nProductId
    WHERE up.nUserId = p_nUserId AND up.nGroupId = p_nGroupId;
END //
CREATE PROCEDURE stp_GetUserPTNType(IN p_nUserId INT, IN p_nGroupId INT)
BEGIN
    SELECT nPTNTypeId FROM tblUserPTNType WHERE nUserId = p_nUserId AND nGroupId = p_nGroupId;
END //
CREATE PROCEDURE stp_GetSessionId(IN p_nUserId INT, IN p_nGroupId INT)
BEGIN
    SELECT sSessionId FROM tblUser WHERE nUserId = p_nUserId AND nGroupId = p_nGroupId;
END //
DELIMITER ;

INSERT INTO tblProduct VALUES
    (1, 'Terminal'), (2, 'Equity'), (3, 'Commodity'), (4, 'Terminal Link'), (5, 'Mutual Funds'), (6, 'Market Watch'),
    (10, 'DP');

-- Web menu (also the other-products menu): level 1, then level 2 by parent. Menu ids are kept clear of the panel
-- ids DivLvl1_N and DivLvl2_N, numbered from 1, that share their naming container with the links DivLvlN_<menu id>.
INSERT INTO tblMenu (nMenuId, nParentId, nLevel, nSequence, nProductId, cDevice, cAppMode, sDisplayName, sJScriptFunct, sAlliedJScriptFunct) VALUES
    (2, 0, 1, 1, 0, 'W', 'B', 'Market', 'javascript:return ShowSubMenu(''2'');', ''),
    (83, 0, 1, 2, 0, 'W', 'B', 'Quick Info Page', '', ''),
    (101, 0, 1, 3, 2, 'W', 'B', 'Equity', 'javascript:return ShowSubMenu(''101'');', ''),
    (201, 0, 1, 4, 3, 'W', 'B', 'Commodity', 'javascript:return ShowSubMenu(''201'');', ''),
    (801, 0, 1, 5, 4, 'W', 'B', 'Equity Terminal', 'javascript:return ShowSubMenu(''801'');', ''),
    (802, 0, 1, 6, 4, 'W', 'B', 'Commodity Terminal', 'javascript:return ShowSubMenu(''802'');', ''),
    (9, 0, 1, 7, 10, 'W', 'B', 'DP Transfer', 'javascript:return ShowSubMenu(''9'');', ''),
    (11, 0, 1, 8, 1, 'W', 'B', 'Terminal', 'javascript:return ShowSubMenu(''11'');', ''),
    (72, 0, 1, 9, 0, 'W', 'B', 'Web Tools', 'javascript:return ShowSubMenu(''72'');', ''),
    (16, 0, 1, 10, 0, 'W', 'B', 'Terminal Tools', 'javascript:return ShowSubMenu(''16'');', ''),
    (5, 0, 1, 11, 0, 'W', 'R', 'Dealer Desk', 'javascript:return ShowSubMenu(''5'');', ''),
    (15, 0, 1, 12, 0, 'W', 'S', 'My Account', 'javascript:return ShowSubMenu(''15'');', ''),
    (82, 2, 2, 1, 0, 'W', 'B', 'News', '', ''),
    (80, 2, 2, 2, 0, 'W', 'B', 'Manager Link', '', ''),
    (84, 2, 2, 3, 0, 'W', 'B', 'Bulk Order Entry', '', ''),
    (116, 2, 2, 4, 0, 'W', 'B', 'Mailbox', '', ''),
    (79, 2, 2, 5, 0, 'W', 'B', 'Alerts', '', ''),
    (81, 2, 2, 6, 0, 'W', 'B', 'Alert Log', '', ''),
    (45, 2, 2, 7, 0, 'W', 'B', 'Licensing', '', ''),
    (71, 2, 2, 8, 0, 'W', 'B', 'Back Office', '', ''),
    (686, 2, 2, 9, 0, 'W', 'B', 'SSO Link 1', '', ''),
    (687, 2, 2, 10, 0, 'W', 'B', 'SSO Link 2', '', ''),
    (77, 2, 2, 11, 0, 'W', 'B', 'Smart Order Routing', '', ''),
    (78, 2, 2, 12, 0, 'W', 'B', 'SOR Report', '', ''),
    (43, 2, 2, 13, 0, 'W', 'B', 'Messages', '', ''),
    (44, 2, 2, 14, 0, 'W', 'B', 'Downloads', '', ''),
    (36, 2, 2, 15, 0, 'W', 'B', 'Terminal Watch', '', ''),
    (37, 2, 2, 16, 0, 'W', 'B', 'Terminal Log', '', ''),
    (102, 101, 2, 1, 2, 'W', 'B', 'Equity Order',
        'javascript:location.href=''Default.aspx?Allied=1&MenuId=101'';return false;',
        'javascript:location.href=''Default.aspx'';return false;'),
    (539, 101, 2, 2, 2, 'W', 'B', 'Two-Factor Setup',
        'javascript:location.href=''Default.aspx?Allied=1&FromHTML5=1&SubMenuId=MenuUC1_DivLvl2_539'';return false;',
        'javascript:location.href=''Default.aspx?Allied=1&MenuId=101&SubMenuId=MenuUC1_DivLvl2_539'';return false;'),
    (550, 101, 2, 3, 2, 'W', 'B', 'MF Order', '', ''),
    (551, 101, 2, 4, 2, 'W', 'B', 'MF Index Trigger', '', ''),
    (552, 101, 2, 5, 2, 'W', 'B', 'MF Trigger Book', '', ''),
    (554, 101, 2, 6, 2, 'W', 'B', 'Bond Order', '', ''),
    (555, 101, 2, 7, 2, 'W', 'B', 'Bond Book', '', ''),
    (691, 101, 2, 8, 2, 'W', 'B', 'MF Exchange Order', '', ''),
    (692, 101, 2, 9, 2, 'W', 'B', 'MF Exchange Book', '', ''),
    (207, 101, 2, 10, 2, 'W', 'B', 'IPO Applications', '', ''),
    (208, 101, 2, 11, 2, 'W', 'B', 'IPO Allotments', '', ''),
    (209, 101, 2, 12, 2, 'W', 'B', 'IPO Refunds', '', ''),
    (210, 101, 2, 13, 2, 'W', 'B', 'IPO Summary', '', ''),
    (565, 101, 2, 14, 2, 'W', 'B', 'Option Chain', '', ''),
    (685, 101, 2, 15, 2, 'W', 'B', 'Basket Order', '', ''),
    (38, 101, 2, 16, 2, 'W', 'B', 'Charts', '', ''),
    (115, 101, 2, 17, 2, 'W', 'B', 'Research', '', ''),
    (560, 101, 2, 18, 2, 'W', 'B', 'Scanner', '', ''),
    (35, 201, 2, 1, 3, 'W', 'B', 'Commodity Order', '', ''),
    (74, 201, 2, 2, 3, 'W', 'B', 'Commodity Book', '', ''),
    (558, 201, 2, 3, 3, 'W', 'B', 'Spread Order', '', ''),
    (202, 201, 2, 4, 3, 'W', 'B', 'Commodity Report', '', ''),
    (811, 801, 2, 1, 4, 'W', 'B', 'Terminal Equity Order', '', ''),
    (812, 802, 2, 1, 4, 'W', 'B', 'Terminal Commodity Order', '', ''),
    (90, 9, 2, 1, 10, 'W', 'B', 'Transfer to Bank', '', ''),
    (113, 1, 2, 1, 0, 'W', 'B', 'Terminal Settings', '', ''),
    (114, 11, 2, 1, 1, 'W', 'B', 'Terminal Download', '', ''),
    (721, 72, 2, 1, 0, 'W', 'B', 'Web Downloads', '', ''),
    (161, 16, 2, 1, 0, 'W', 'B', 'Terminal Guide', '', ''),
    (51, 5, 2, 1, 0, 'W', 'R', 'Dealer Orders', '', ''),
    (151, 15, 2, 1, 0, 'W', 'S', 'My Orders', '', '');

-- Mobile menu: a level-1 row's script is the page of its children's list.
INSERT INTO tblMenu (nMenuId, nParentId, nLevel, nSequence, nProductId, cDevice, cAppMode, sDisplayName, sJScriptFunct, sIndentFlag) VALUES
    (500, 0, 1, 1, 0, 'M', 'B', 'Trade', 'Default.aspx?Device=M&ParentMenuId=500', 'N'),
    (567, 0, 1, 2, 0, 'M', 'B', 'Account', 'Default.aspx?Device=M&ParentMenuId=567', 'N'),
    (520, 0, 1, 3, 2, 'M', 'B', 'Equity', 'Default.aspx?Device=M&ParentMenuId=520', 'N'),
    (501, 500, 2, 1, 0, 'M', 'B', 'Order Entry', 'Default.aspx?Device=M&ParentMenuId=501', 'N'),
    (502, 500, 2, 2, 0, 'M', 'B', 'Order Book', 'Default.aspx?Device=M&ParentMenuId=502', 'Y'),
    (541, 500, 2, 3, 0, 'M', 'B', 'Two-Factor Setup', 'Default.aspx?Device=M&ParentMenuId=541', 'N'),
    (511, 500, 2, 4, 0, 'M', 'B', 'Classic Order Entry', 'Default.aspx?Device=M&ParentMenuId=511', 'N'),
    (568, 567, 2, 1, 0, 'M', 'B', 'Profile', 'Default.aspx?Device=M&ParentMenuId=568', 'N'),
    (569, 567, 2, 2, 0, 'M', 'B', 'Limits', 'Default.aspx?Device=M&ParentMenuId=569', 'Y'),
    (521, 520, 2, 1, 2, 'M', 'B', 'Equity Order', 'Default.aspx?Device=M&ParentMenuId=521', 'N');

-- Tab menu: level-1 tabs with their level-2 items; 608 is shown as a flat list.
INSERT INTO tblMenu (nMenuId, nParentId, nLevel, nSequence, nProductId, cDevice, cAppMode, sDisplayName, sJScriptFunct, sAlliedJScriptFunct) VALUES
    (600, 0, 1, 1, 0, 'T', 'B', 'Trade', 'Default.aspx?Device=T&ParentMenuId=600', ''),
    (604, 0, 1, 2, 6, 'T', 'B', 'Market Watch', 'Default.aspx?Device=T&ParentMenuId=604', ''),
    (608, 0, 1, 3, 0, 'T', 'B', 'Quick Links', 'Default.aspx?Device=T&ParentMenuId=608', ''),
    (601, 600, 2, 1, 0, 'T', 'B', 'Order Entry',
        'javascript:location.href=''Default.aspx?Device=T&ParentMenuId=600'';return false;',
        'javascript:location.href=''Default.aspx?Device=T&Allied=1&ParentMenuId=600'';return false;'),
    (602, 600, 2, 2, 0, 'T', 'B', 'Order Book', '', ''),
    (605, 604, 2, 1, 6, 'T', 'B', 'Watch List', '', ''),
    (609, 608, 2, 1, 0, 'T', 'B', 'Help', '', '');

-- Users: each user rule is reached from both sides. 1006's OM database is down (nothing listens on port 1).
INSERT INTO tblUser VALUES
    (1001, 1, 'ODIN01', 'GRP1', 1, 1, '3', 'NV1', '10.1', 8, 1,
        'Server=127.0.0.1;Port=3306;Database=odin_om;User ID=inetnet;Password=inetnet', '127.0.0.1', 'S1001'),
    (1002, 1, 'WEB01', 'GRP1', 0, 2, '3', '', '9.5', 5, 0,
        'Server=127.0.0.1;Port=3306;Database=odin_om;User ID=inetnet;Password=inetnet', '127.0.0.1', 'S1002'),
    (1003, 2, 'WEB02', 'GRP2', 0, 1, '1', 'NV2', '10.0', 12, 1,
        'Server=127.0.0.1;Port=3306;Database=odin_om;User ID=inetnet;Password=inetnet', '127.0.0.1', 'S1003'),
    (1004, 2, 'ODIN02', 'GRP2', 1, 2, '3', '', '9.5', 0, 1,
        'Server=127.0.0.1;Port=3306;Database=odin_om;User ID=inetnet;Password=inetnet', '127.0.0.1', 'S1004'),
    (1005, 2, 'ODIN03', 'GRP2', 1, 1, '2', 'NV3', '10.0', 0, 0,
        'Server=127.0.0.1;Port=3306;Database=odin_om;User ID=inetnet;Password=inetnet', '127.0.0.1', 'S1005'),
    (1006, 2, 'ODIN04', 'GRP2', 1, 2, '3', '', '9.5', 0, 1,
        'Server=127.0.0.1;Port=1;Database=odin_om;User ID=inetnet;Password=inetnet', '127.0.0.1', 'S1006');

INSERT INTO tblUserProduct VALUES
    (1001, 1, 1), (1001, 1, 2), (1001, 1, 3), (1002, 1, 2), (1003, 2, 1), (1004, 2, 2), (1004, 2, 3), (1005, 2, 2), (1005, 2, 3);

INSERT INTO tblUserPTNType VALUES
    (1001, 1, 1), (1002, 1, 2);
