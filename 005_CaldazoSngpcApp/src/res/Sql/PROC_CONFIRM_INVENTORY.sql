/* PROC_CONFIRM_INVENTORY: marks as confirmed the inventories already in use, that is every dated inventory except the last one, which may still be open. */
CREATE OR ALTER PROCEDURE PROC_CONFIRM_INVENTORY
AS
DECLARE VARIABLE int_last_id BIGINT;
BEGIN
    SELECT MAX(id) FROM inventory INTO :int_last_id;
    UPDATE inventory i SET i.confirmed = 1
    WHERE COALESCE(i.confirmed, 0) = 0 AND i.inventory_date IS NOT NULL AND i.id < :int_last_id;
END
