/* PROC_TRANSFER_MEDICINE / PROC_TRANSFER_CHEMISTRY: writes one transfer line (invoice, transfer, batch and REL_TRANSFER_MANUFACTURE_GROUP row) and returns it. */
CREATE OR ALTER PROCEDURE PROC_TRANSFER_MEDICINE (
    in_ticket_sale_destiny_id BIGINT,
    in_ticket_sale_origin_id BIGINT,
    in_ticket_sale_operation_type INTEGER,
    in_serial_number_ticket VARCHAR(30),
    in_ticket_sale_date DATE,
    in_ticket_sale_number BIGINT,
    in_purchase_date DATE,
    in_manufacture_group_id BIGINT,
    in_manufacture_group_product_id BIGINT,
    in_manufacture_group_number VARCHAR(50),
    in_rpmg_product_length NUMERIC(18,4),
    in_rpmg_id BIGINT,
    in_previous INTEGER)
RETURNS (
    out_document_number VARCHAR(30),
    out_operation VARCHAR(520),
    out_product_id BIGINT,
    out_product_name VARCHAR(256),
    out_manufacture_group_number VARCHAR(50),
    out_manufacture_group_id BIGINT,
    out_rtmg_id BIGINT,
    out_rtmg_product_length NUMERIC(18,4),
    out_operation_type SMALLINT,
    out_transfer_date DATE)
AS
DECLARE VARIABLE int_transfer_id BIGINT;
DECLARE VARIABLE int_ticket_sale_id BIGINT;
DECLARE VARIABLE int_new_ticket_sale SMALLINT = 0;
DECLARE VARIABLE before_length NUMERIC(18,4) = 0;
DECLARE VARIABLE before_manufacture_group_id BIGINT = 0;
DECLARE VARIABLE before_previous SMALLINT = 0;
BEGIN
    SELECT FIRST 1 id FROM ticket_sale
    WHERE number = :in_ticket_sale_number AND origin_company_id = :in_ticket_sale_origin_id AND COALESCE(serial_number, '') = COALESCE(:in_serial_number_ticket, '')
    INTO :int_ticket_sale_id;
    IF ((int_ticket_sale_id IS NULL) OR (int_ticket_sale_id = 0)) THEN
    BEGIN
        INSERT INTO ticket_sale (number, operation_type, ticket_date, origin_company_id, destiny_company_id, serial_number)
        VALUES (:in_ticket_sale_number, :in_ticket_sale_operation_type, :in_ticket_sale_date,
                :in_ticket_sale_origin_id, :in_ticket_sale_destiny_id, :in_serial_number_ticket)
        RETURNING id INTO :int_ticket_sale_id;
        int_new_ticket_sale = 1;
    END

    IF (int_new_ticket_sale = 0) THEN
        SELECT FIRST 1 id FROM transfer WHERE ticket_sale_id = :int_ticket_sale_id AND transfer_date = :in_purchase_date
        INTO :int_transfer_id;
    IF (int_transfer_id IS NULL) THEN
        INSERT INTO transfer (top_message_id, ticket_sale_id, transfer_date)
        VALUES (0, :int_ticket_sale_id, :in_purchase_date)
        RETURNING id INTO :int_transfer_id;

    IF ((in_manufacture_group_id IS NOT NULL) AND (in_manufacture_group_id <> 0)) THEN
        out_manufacture_group_id = in_manufacture_group_id;
    ELSE
    BEGIN
        SELECT FIRST 1 id FROM manufacture_group
        WHERE number = :in_manufacture_group_number AND product_id = :in_manufacture_group_product_id
        INTO :out_manufacture_group_id;
        IF (out_manufacture_group_id IS NULL) THEN
        BEGIN
            INSERT INTO manufacture_group (number, product_id, prod_length)
            VALUES (:in_manufacture_group_number, :in_manufacture_group_product_id, 0)
            RETURNING id INTO :out_manufacture_group_id;
        END
    END

    IF ((in_rpmg_id IS NULL) OR (in_rpmg_id = 0)) THEN
    BEGIN
        INSERT INTO rel_transfer_manufacture_group (transfer_id, manufacture_group_id, prod_length, previous)
        VALUES (:int_transfer_id, :out_manufacture_group_id, :in_rpmg_product_length, :in_previous)
        RETURNING id INTO :out_rtmg_id;
    END
    ELSE
    BEGIN
        SELECT prod_length, manufacture_group_id, previous FROM rel_transfer_manufacture_group WHERE id = :in_rpmg_id
        INTO :before_length, :before_manufacture_group_id, :before_previous;
        UPDATE rel_transfer_manufacture_group SET transfer_id = :int_transfer_id, manufacture_group_id = :out_manufacture_group_id, prod_length = :in_rpmg_product_length, previous = :in_previous
        WHERE id = :in_rpmg_id;
        out_rtmg_id = in_rpmg_id;
        IF (COALESCE(before_previous, 0) = 0) THEN
            UPDATE manufacture_group SET prod_length = prod_length + :before_length
            WHERE id = :before_manufacture_group_id;
    END
    IF (in_previous = 0) THEN
        UPDATE manufacture_group SET prod_length = prod_length - :in_rpmg_product_length
        WHERE id = :out_manufacture_group_id;

    SELECT CAST(t.number AS VARCHAR(30)), o.name || ' -> ' || d.name FROM ticket_sale t
        LEFT JOIN company o ON (t.origin_company_id = o.id)
        LEFT JOIN company d ON (t.destiny_company_id = d.id)
    WHERE t.id = :int_ticket_sale_id
    INTO :out_document_number, :out_operation;
    SELECT product_id, number FROM manufacture_group WHERE id = :out_manufacture_group_id
    INTO :out_product_id, :out_manufacture_group_number;
    SELECT name FROM product WHERE id = :out_product_id
    INTO :out_product_name;
    out_rtmg_product_length = in_rpmg_product_length;
    out_operation_type = 3;
    out_transfer_date = in_purchase_date;
    SUSPEND;
END
