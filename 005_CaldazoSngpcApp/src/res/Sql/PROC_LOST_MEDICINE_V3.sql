/* PROC_LOST_MEDICINE / PROC_LOST_CHEMISTRY: writes one loss line (loss, batch and REL_LOST_MANUFACTURE_GROUP row) and returns it. */
CREATE OR ALTER PROCEDURE PROC_LOST_MEDICINE (
    in_lost_date DATE,
    in_manufacture_group_id BIGINT,
    in_manufacture_group_number VARCHAR(50),
    in_product_id BIGINT,
    in_rlmg_motive INTEGER,
    in_rlmg_product_length NUMERIC(18,4),
    in_rlmg_id BIGINT,
    in_previous INTEGER)
RETURNS (
    out_product_register_ms VARCHAR(30),
    out_rlmg_motive INTEGER,
    out_product_id BIGINT,
    out_product_name VARCHAR(256),
    out_manufacture_group_number VARCHAR(50),
    out_manufacture_group_id BIGINT,
    out_rlmg_id BIGINT,
    out_rlmg_product_length NUMERIC(18,4),
    out_operation_type SMALLINT,
    out_lost_date DATE)
AS
DECLARE VARIABLE int_lost_id BIGINT;
DECLARE VARIABLE before_length NUMERIC(18,4) = 0;
DECLARE VARIABLE before_manufacture_group_id BIGINT = 0;
DECLARE VARIABLE before_previous SMALLINT = 0;
BEGIN
    SELECT FIRST 1 id FROM lost WHERE lost_date = :in_lost_date AND COALESCE(top_message_id, 0) = 0
    INTO :int_lost_id;
    IF (int_lost_id IS NULL) THEN
        INSERT INTO lost (top_message_id, lost_date) VALUES (0, :in_lost_date)
        RETURNING id INTO :int_lost_id;

    IF ((in_manufacture_group_id IS NOT NULL) AND (in_manufacture_group_id <> 0)) THEN
        out_manufacture_group_id = in_manufacture_group_id;
    ELSE
    BEGIN
        IF (out_manufacture_group_id IS NULL) THEN
        BEGIN
            INSERT INTO manufacture_group (number, product_id, prod_length)
            VALUES (:in_manufacture_group_number, :in_product_id, 0)
            RETURNING id INTO :out_manufacture_group_id;
        END
    END

    IF ((in_rlmg_id IS NULL) OR (in_rlmg_id = 0)) THEN
    BEGIN
        INSERT INTO rel_lost_manufacture_group (lost_id, manufacture_group_id, prod_length, motive, previous)
        VALUES (:int_lost_id, :out_manufacture_group_id, :in_rlmg_product_length, :in_rlmg_motive, :in_previous)
        RETURNING id INTO :out_rlmg_id;
    END
    ELSE
    BEGIN
        SELECT prod_length, manufacture_group_id, previous FROM rel_lost_manufacture_group WHERE id = :in_rlmg_id
        INTO :before_length, :before_manufacture_group_id, :before_previous;
        UPDATE rel_lost_manufacture_group SET lost_id = :int_lost_id, manufacture_group_id = :out_manufacture_group_id, prod_length = :in_rlmg_product_length, motive = :in_rlmg_motive, previous = :in_previous
        WHERE id = :in_rlmg_id;
        out_rlmg_id = in_rlmg_id;
        IF (COALESCE(before_previous, 0) = 0) THEN
            UPDATE manufacture_group SET prod_length = prod_length + :before_length
            WHERE id = :before_manufacture_group_id;
    END
    IF (in_previous = 0) THEN
        UPDATE manufacture_group SET prod_length = prod_length - :in_rlmg_product_length
        WHERE id = :out_manufacture_group_id;

    SELECT product_id, number FROM manufacture_group WHERE id = :out_manufacture_group_id
    INTO :out_product_id, :out_manufacture_group_number;
    SELECT name, register_ms FROM product WHERE id = :out_product_id
    INTO :out_product_name, :out_product_register_ms;
    out_rlmg_motive = in_rlmg_motive;
    out_rlmg_product_length = in_rlmg_product_length;
    out_operation_type = 4;
    out_lost_date = in_lost_date;
    SUSPEND;
END
