/* Removes one movement line; with PREVIOUS = 0 its length goes back to (or out of) the batch. */
CREATE OR ALTER PROCEDURE PROC_SELL_CHEMISTRY_REMOVE (
    in_rsmg_id BIGINT,
    in_previous INTEGER)
AS
DECLARE VARIABLE int_length NUMERIC(18,4);
DECLARE VARIABLE int_manufacture_group_id BIGINT;
DECLARE VARIABLE int_prescription_id BIGINT;
BEGIN
    SELECT prod_length, manufacture_group_id, prescription_id FROM rel_sell_manufacture_group WHERE id = :in_rsmg_id
    INTO :int_length, :int_manufacture_group_id, :int_prescription_id;
    IF (int_manufacture_group_id IS NOT NULL) THEN
    BEGIN
        DELETE FROM rel_sell_manufacture_group WHERE id = :in_rsmg_id;
        IF (in_previous = 0) THEN
            UPDATE manufacture_group SET prod_length = prod_length + :int_length
            WHERE id = :int_manufacture_group_id;
        /* a prescription left without lines is removed with its last line */
        IF (NOT EXISTS (SELECT 1 FROM rel_sell_manufacture_group r WHERE r.prescription_id = :int_prescription_id)) THEN
            DELETE FROM prescription WHERE id = :int_prescription_id;
    END
END
