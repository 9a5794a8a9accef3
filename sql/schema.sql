-- The tables and the procedure that ImportDataBase's jobs use, in their plainest working form.
CREATE TABLE HS_HoSoHocSinh (
    FK_TruongID varchar(50) NOT NULL,
    HocSinhID varchar(50) NOT NULL,
    HoTen nvarchar(100),
    NgaySinh date,
    PRIMARY KEY (FK_TruongID, HocSinhID)
);

-- One row for each school, year and term that was imported.
CREATE TABLE HS_KiemTraDuLieu (
    FK_TruongID varchar(50),
    FK_NamHocID varchar(50),
    FK_HocKyID varchar(50)
);

DELIMITER //
-- The columns are qualified with the table: a parameter hides a column of the same name.
CREATE PROCEDURE sp_Delete_Exist_Data(fk_truongid varchar(50), fk_hockyid varchar(50), fk_namhocid varchar(50))
BEGIN
    DELETE FROM HS_KiemTraDuLieu
    WHERE HS_KiemTraDuLieu.FK_TruongID = fk_truongid
      AND HS_KiemTraDuLieu.FK_HocKyID = fk_hockyid
      AND HS_KiemTraDuLieu.FK_NamHocID = fk_namhocid;
END //
DELIMITER ;
