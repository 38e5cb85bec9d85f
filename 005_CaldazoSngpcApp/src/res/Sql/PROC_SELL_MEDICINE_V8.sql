/* PROC_SELL_MEDICINE / PROC_SELL_CHEMISTRY: writes one sale line (customer, patient, sale, prescription, batch and REL_SELL_MANUFACTURE_GROUP row) and returns it. */
CREATE OR ALTER PROCEDURE PROC_SELL_MEDICINE (
    in_sell_date DATE,
    in_doctor_id BIGINT,
    in_customer_id BIGINT,
    in_customer_name VARCHAR(256),
    in_customer_document_type INTEGER,
    in_customer_document_number VARCHAR(100),
    in_customer_dispatcher VARCHAR(256),
    in_customer_document_state CHAR(2),
    in_customer_address VARCHAR(120),
    in_prescription_id BIGINT,
    in_prescription_number VARCHAR(20),
    in_prescription_date DATE,
    in_prescription_type INTEGER,
    in_prescription_use_type INTEGER,
    in_manufacture_group_id BIGINT,
    in_manufacture_group_number VARCHAR(50),
    in_product_id BIGINT,
    in_rsmg_id BIGINT,
    in_rsmg_product_length NUMERIC(18,4),
    in_rsmg_prescription_length NUMERIC(18,4),
    in_rsmg_product_sub_length NUMERIC(18,4),
    in_rsmg_sub_mesuare_type INTEGER,
    in_previous INTEGER,
    in_patient_id BIGINT,
    in_patient_name VARCHAR(256),
    in_patient_address VARCHAR(120),
    in_prescription_state VARCHAR(2))
RETURNS (
    out_rsmg_id BIGINT,
    out_product_id BIGINT,
    out_prescription_id BIGINT,
    out_sell_date DATE,
    out_sell_id BIGINT,
    out_customer_id BIGINT,
    out_manufacture_group_id BIGINT,
    out_manufacture_group_number VARCHAR(50),
    out_rsmg_product_length NUMERIC(18,4),
    out_prescription_number VARCHAR(20),
    out_customer_name VARCHAR(256),
    out_product_name VARCHAR(256),
    out_operation_type SMALLINT,
    out_prescription_state VARCHAR(2))
AS
DECLARE VARIABLE int_new_customer SMALLINT = 0;
DECLARE VARIABLE int_patient_id BIGINT;
DECLARE VARIABLE before_length NUMERIC(18,4) = 0;
DECLARE VARIABLE before_manufacture_group_id BIGINT = 0;
DECLARE VARIABLE before_previous SMALLINT = 0;
BEGIN
    out_sell_date = in_sell_date;
    out_customer_name = in_customer_name;
    out_prescription_number = in_prescription_number;
    IF ((in_customer_id IS NULL) OR (in_customer_id = 0)) THEN
    BEGIN
        INSERT INTO customer (name, document_type, document_number, dispatcher, document_state, address)
        VALUES (:in_customer_name, :in_customer_document_type, :in_customer_document_number,
                :in_customer_dispatcher, :in_customer_document_state, :in_customer_address)
        RETURNING id INTO :out_customer_id;
        int_new_customer = 1;
    END
    ELSE
    BEGIN
        UPDATE customer SET name = :in_customer_name, document_type = :in_customer_document_type,
            document_number = :in_customer_document_number, dispatcher = :in_customer_dispatcher,
            document_state = :in_customer_document_state, address = :in_customer_address
        WHERE id = :in_customer_id;
        out_customer_id = in_customer_id;
    END

    /* the patient is kept as a customer too; the buyer himself when the name and address are his */
    IF (in_patient_name IS NULL OR (in_patient_name = in_customer_name AND
        COALESCE(in_patient_address, '') = COALESCE(in_customer_address, ''))) THEN
        int_patient_id = out_customer_id;
    ELSE IF ((in_patient_id IS NULL) OR (in_patient_id = 0)) THEN
        INSERT INTO customer (name, address) VALUES (:in_patient_name, :in_patient_address)
        RETURNING id INTO :int_patient_id;
    ELSE
        int_patient_id = in_patient_id;

    IF (int_new_customer = 0) THEN
        SELECT FIRST 1 id FROM sell WHERE sell_date = :out_sell_date AND customer_id = :out_customer_id
        INTO :out_sell_id;
    IF ((out_sell_id IS NULL) OR (out_sell_id = 0)) THEN
        INSERT INTO sell (top_message_id, customer_id, sell_date)
        VALUES (0, :out_customer_id, :out_sell_date)
        RETURNING id INTO :out_sell_id;

    IF ((in_prescription_id IS NULL) OR (in_prescription_id = 0)) THEN
        INSERT INTO prescription (doctor_id, customer_id, prescription_type, prescription_date, number, use_type, patient_id, state)
        VALUES (:in_doctor_id, :out_customer_id, :in_prescription_type, :in_prescription_date, :in_prescription_number,
                :in_prescription_use_type, :int_patient_id, :in_prescription_state)
        RETURNING id INTO :out_prescription_id;
    ELSE
    BEGIN
        out_prescription_id = in_prescription_id;
    END

    IF ((in_manufacture_group_id IS NOT NULL) AND (in_manufacture_group_id <> 0)) THEN
        out_manufacture_group_id = in_manufacture_group_id;
    ELSE
    BEGIN
        SELECT FIRST 1 id FROM manufacture_group
        WHERE number = :in_manufacture_group_number AND product_id = :in_product_id
        INTO :out_manufacture_group_id;
        IF (out_manufacture_group_id IS NULL) THEN
        BEGIN
            INSERT INTO manufacture_group (number, product_id, prod_length)
            VALUES (:in_manufacture_group_number, :in_product_id, 0)
            RETURNING id INTO :out_manufacture_group_id;
        END
    END

    IF ((in_rsmg_id IS NULL) OR (in_rsmg_id = 0)) THEN
    BEGIN
        INSERT INTO rel_sell_manufacture_group (manufacture_group_id, sell_id, prescription_id, prod_length, sub_length, sub_measure_type, prod_prescription_length, previous)
        VALUES (:out_manufacture_group_id, :out_sell_id, :out_prescription_id, :in_rsmg_product_length, :in_rsmg_product_sub_length, :in_rsmg_sub_mesuare_type, :in_rsmg_prescription_length, :in_previous)
        RETURNING id INTO :out_rsmg_id;
    END
    ELSE
    BEGIN
        SELECT prod_length, manufacture_group_id, previous FROM rel_sell_manufacture_group WHERE id = :in_rsmg_id
        INTO :before_length, :before_manufacture_group_id, :before_previous;
        UPDATE rel_sell_manufacture_group SET manufacture_group_id = :out_manufacture_group_id, sell_id = :out_sell_id, prescription_id = :out_prescription_id, prod_length = :in_rsmg_product_length, sub_length = :in_rsmg_product_sub_length, sub_measure_type = :in_rsmg_sub_mesuare_type, prod_prescription_length = :in_rsmg_prescription_length, previous = :in_previous
        WHERE id = :in_rsmg_id;
        out_rsmg_id = in_rsmg_id;
        IF (COALESCE(before_previous, 0) = 0) THEN
            UPDATE manufacture_group SET prod_length = prod_length + :before_length
            WHERE id = :before_manufacture_group_id;
    END
    IF (in_previous = 0) THEN
        UPDATE manufacture_group SET prod_length = prod_length - :in_rsmg_product_length
        WHERE id = :out_manufacture_group_id;

    SELECT product_id, number FROM manufacture_group WHERE id = :out_manufacture_group_id
    INTO :out_product_id, :out_manufacture_group_number;
    SELECT name FROM product WHERE id = :out_product_id
    INTO :out_product_name;
    out_rsmg_product_length = in_rsmg_product_length;
    out_operation_type = 2;
    out_prescription_state = in_prescription_state;
    SUSPEND;
END
