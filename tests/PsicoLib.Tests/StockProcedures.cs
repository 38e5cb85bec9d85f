namespace PsicoLib.Tests
{
    /// <summary>
    /// The stock procedures as the program's update steps create them (005 Data/DatabaseUpdates.2.cs,
    /// steps 402 and 426); the purchase takes the ticket's serial number after its operation type,
    /// as the later version (step 418) and DataMovimentationUtils have it.
    /// </summary>
    public static class StockProcedures
    {
        public const string PurchaseMedicine = @"CREATE OR ALTER PROCEDURE PROC_PURCHASE_MEDICINE (
                                                        in_ticket_sale_destiny_id bigint,
                                                        in_ticket_sale_origin_id bigint,
                                                        in_ticket_sale_operation_type integer,
                                                        in_serial_number_ticket varchar(30),
                                                        in_ticket_sale_date date,
                                                        in_ticket_sale_number bigint,
                                                        in_purchase_date date,
                                                        in_manufacture_group_id bigint,
                                                        in_manufacture_group_product_id bigint,
                                                        in_manufacture_group_number varchar(20),
                                                        in_manufacture_group_maturity date,
                                                        in_rpmg_product_length numeric(18,4),
                                                        in_rpmg_id bigint,
                                                        in_previous integer)
                                                    returns (
                                                        out_document_number bigint,
                                                        out_operation varchar(100),
                                                        out_product_id bigint,
                                                        out_product_name varchar(200),
                                                        out_manufacture_group_number varchar(50),
                                                        out_manufacture_group_id bigint,
                                                        out_id bigint,
                                                        out_product_length numeric(18,4),
                                                        out_operation_type smallint,
                                                        out_operation_date date)
                                                    as
                                                    declare variable before_length numeric(18,2);
                                                    declare variable int_purchase_id bigint;
                                                    declare variable int_ticket_sale_id bigint;
                                                    declare variable int_new_ticket_sale smallint;
                                                    declare variable before_manufacture_group_id bigint;
                                                    begin
                                                        int_new_ticket_sale = 0;
                                                        before_manufacture_group_id = 0;
                                                        before_length = 0;


                                                        select first 1 id from ticket_sale where number = :in_ticket_sale_number and origin_company_id = :in_ticket_sale_origin_id
                                                        into :int_ticket_sale_id;


                                                        if ((int_ticket_sale_id is null) or (int_ticket_sale_id = 0) ) then
                                                        begin

                                                            insert into ticket_sale (number, serial_number, operation_type, ticket_date, origin_company_id, destiny_company_id)
                                                            values (:in_ticket_sale_number, :in_serial_number_ticket, :in_ticket_sale_operation_type, :in_ticket_sale_date, :in_ticket_sale_origin_id, :in_ticket_sale_destiny_id)
                                                            returning id
                                                            into :int_ticket_sale_id;

                                                            int_new_ticket_sale = 1;
                                                        end


                                                        if (int_new_ticket_sale = 0) then
                                                        begin

                                                            select first 1 id from purchase where ticket_sale_id = :int_ticket_sale_id and purchase_date = :in_purchase_date
                                                            into :int_purchase_id;
                                                        end


                                                        if (int_purchase_id is null) then
                                                        begin

                                                            insert into purchase (top_message_id, ticket_sale_id, purchase_date)
                                                            values (0, :int_ticket_sale_id, :in_purchase_date)
                                                            returning id
                                                            into :int_purchase_id;
                                                        end


                                                        if ((in_manufacture_group_id is not null) and (in_manufacture_group_id <> 0) ) then
                                                        begin

                                                            out_manufacture_group_id = in_manufacture_group_id;
                                                        end
                                                        else
                                                        begin

                                                            insert into manufacture_group (number, product_id, maturity_date)
                                                            values (:in_manufacture_group_number, :in_manufacture_group_product_id, :in_manufacture_group_maturity)
                                                            returning id
                                                            into :out_manufacture_group_id;
                                                        end


                                                        if ((in_rpmg_id is null) or (in_rpmg_id = 0) ) then
                                                        begin

                                                            insert into rel_purchase_manufacture_group (purchase_id, manufacture_group_id, prod_length, previous)
                                                            values (:int_purchase_id, :out_manufacture_group_id, :in_rpmg_product_length, :in_previous)
                                                            returning id
                                                            into :out_id;
                                                        end
                                                        else
                                                        begin
                                                            select prod_length,manufacture_group_id from rel_purchase_manufacture_group where id = :in_rpmg_id
                                                            into :before_length,:before_manufacture_group_id;

                                                            update rel_purchase_manufacture_group set
                                                            purchase_id = :int_purchase_id, manufacture_group_id = :out_manufacture_group_id, prod_length = :in_rpmg_product_length, previous = :in_previous
                                                            where id = :in_rpmg_id;

                                                            out_id = in_rpmg_id;
                                                        end

                                                        if (in_previous = 0) then
                                                        begin
                                                            update manufacture_group set prod_length = prod_length - :before_length
                                                            where id = :before_manufacture_group_id;

                                                            update manufacture_group set prod_length = prod_length + :in_rpmg_product_length
                                                            where id = :out_manufacture_group_id;

                                                        end


                                                        select t.number, c.name from ticket_sale t inner join company c on (t.origin_company_id = c.id)
                                                        where t.id = :int_ticket_sale_id
                                                        into :out_document_number, :out_operation;


                                                        out_product_id = in_manufacture_group_product_id;


                                                        select name from product where id = :out_product_id
                                                        into :out_product_name;


                                                        out_manufacture_group_number = in_manufacture_group_number;


                                                        out_product_length = in_rpmg_product_length;


                                                        out_operation_type = 1;


                                                        out_operation_date = in_purchase_date;
                                                        suspend;
                                                    end";

        public const string SellMedicine = @"CREATE PROCEDURE PROC_SELL_MEDICINE(
  IN_SELL_DATE DATE,
  IN_DOCTOR_ID BIGINT,
  IN_CUSTOMER_ID BIGINT,
  IN_CUSTOMER_NAME VARCHAR(256) CHARACTER SET NONE,
  IN_CUSTOMER_DOCUMENT_TYPE INTEGER,
  IN_CUSTOMER_DOCUMENT_NUMBER VARCHAR(100) CHARACTER SET NONE,
  IN_CUSTOMER_DISPATCHER VARCHAR(256) CHARACTER SET NONE,
  IN_CUSTOMER_DOCUMENT_STATE CHAR(2) CHARACTER SET NONE,
  IN_CUSTOMER_ADDRESS VARCHAR(120) CHARACTER SET NONE,
  IN_PRESCRIPTION_ID BIGINT,
  IN_PRESCRIPTION_NUMBER VARCHAR(11) CHARACTER SET NONE,
  IN_PRESCRIPTION_DATE DATE,
  IN_PRESCRIPTION_TYPE INTEGER,
  IN_PRESCRIPTION_USE_TYPE INTEGER,
  IN_MANUFACTURE_GROUP_ID BIGINT,
  IN_MANUFACTURE_GROUP_NUMBER VARCHAR(20) CHARACTER SET NONE,
  IN_PRODUCT_ID BIGINT,
  IN_RSMG_ID BIGINT,
  IN_RSMG_PRODUCT_LENGTH NUMERIC(18, 4),
  IN_RSMG_PRESCRIPTION_LENGTH NUMERIC(18, 4),
  IN_RSMG_PRODUCT_SUB_LENGTH NUMERIC(18, 4),
  IN_RSMG_SUB_MESUARE_TYPE INTEGER,
  IN_PREVIOUS INTEGER,
  IN_PATIENT_ID BIGINT,
  IN_PATIENT_NAME VARCHAR(256) CHARACTER SET NONE,
  IN_PATIENT_ADDRESS VARCHAR(120) CHARACTER SET NONE,
  IN_PRESCRIPTION_STATE VARCHAR(2) CHARACTER SET NONE)
RETURNS(
  OUT_RSMG_ID BIGINT,
  OUT_PRODUCT_ID BIGINT,
  OUT_PRESCRIPTION_ID BIGINT,
  OUT_SELL_DATE DATE,
  OUT_SELL_ID BIGINT,
  OUT_CUSTOMER_ID BIGINT,
  OUT_MANUFACTURE_GROUP_ID BIGINT,
  OUT_MANUFACTURE_GROUP_NUMBER VARCHAR(20) CHARACTER SET NONE,
  OUT_RSMG_PRODUCT_LENGTH NUMERIC(18, 4),
  OUT_PRESCRIPTION_NUMBER VARCHAR(11) CHARACTER SET NONE,
  OUT_CUSTOMER_NAME VARCHAR(256) CHARACTER SET NONE,
  OUT_PRODUCT_NAME VARCHAR(256) CHARACTER SET NONE,
  OUT_OPERATION_TYPE SMALLINT,
  OUT_PRESCRIPTION_STATE VARCHAR(2) CHARACTER SET NONE)
AS
declare variable before_length numeric(15,2);
                                                    declare variable int_new_customer smallint;
                                                    declare variable before_manufacture_group_id bigint;
begin

                                                        int_new_customer = 0;
                                                        before_length = 0;
                                                        before_manufacture_group_id = 0;

                                                        out_sell_date = in_sell_date;
                                                        out_product_id = in_product_id;
                                                        out_manufacture_group_number = in_manufacture_group_number;
                                                        out_rsmg_product_length = in_rsmg_product_length;
                                                        out_customer_name = in_customer_name;
                                                        out_prescription_number = in_prescription_number;
														out_prescription_state = in_prescription_state;
														
                                                        if ((in_customer_id is null) or (in_customer_id = 0)) then
                                                        begin
                                                            insert into customer(name, document_type, document_number, dispatcher, document_state, address)
                                                            values(:out_customer_name, :in_customer_document_type, :in_customer_document_number,
                                                            :in_customer_dispatcher, :in_customer_document_state, :in_customer_address)
                                                            returning id
                                                            into :out_customer_id;

                                                            int_new_customer = 1;
                                                        end
                                                        else
                                                        begin
                                                             update customer set
                                                            name = :in_customer_name, document_type = :in_customer_document_type, document_number = :in_customer_document_number,
                                                            dispatcher = :in_customer_dispatcher, document_state = :in_customer_document_state,address = :in_customer_address
                                                            where id = :in_customer_id;
                                                         
                                                            out_customer_id = in_customer_id;
                                                        end
                                                        
                                                        if ((in_patient_name = in_customer_name) and (in_patient_address = in_customer_address)) then
                                                        begin
                                                             in_patient_id = out_customer_id;
                                                        end
                                                        else
                                                        begin
                                                            if (in_patient_name is not null) then
                                                            begin
                                                                if ((in_patient_id is null) or (in_patient_id = 0)) then
                                                                begin
                                                                    insert into customer(name, address)
                                                                    values(:in_patient_name, :in_patient_address)
                                                                    returning id
                                                                    into :in_patient_id;
                                                                end
                                                            end
                                                            else
                                                            begin
                                                                in_patient_id = out_customer_id;
                                                            end
                                                        end

                                                        if (int_new_customer = 0) then
                                                        begin
                                                            select first 1 id from sell where sell_date = :out_sell_date and customer_id = :out_customer_id
                                                            into :out_sell_id;
                                                        end

                                                        if ((out_sell_id is null) or (out_sell_id = 0)) then
                                                        begin
                                                            insert into sell(top_message_id, customer_id, sell_date)
                                                            values(0, :out_customer_id, :out_sell_date)
                                                            returning id
                                                            into :out_sell_id;
                                                        end

                                                        if ((in_prescription_id is null) or (in_prescription_id = 0)) then
                                                        begin
                                                            insert into prescription(doctor_id, customer_id, prescription_type, prescription_date, number, use_type, patient_id,state)
                                                            values(:in_doctor_id, :out_customer_id, :in_prescription_type, :in_prescription_date, :in_prescription_number,
                                                            :in_prescription_use_type, :in_patient_id, :in_prescription_state)
                                                            returning id
                                                            into :out_prescription_id;
                                                        end
                                                        else
                                                        begin
                                                           out_prescription_id = in_prescription_id;
                                                        end

                                                        if ((in_manufacture_group_id is null) or (in_manufacture_group_id = 0) ) then
                                                        begin

                                                            insert into manufacture_group (number, product_id)
                                                            values (:out_manufacture_group_number, :out_product_id)
                                                            returning id
                                                            into :out_manufacture_group_id;
                                                        end
                                                        else
                                                        begin

                                                            out_manufacture_group_id = in_manufacture_group_id;
                                                        end

                                                        if ((in_rsmg_id is null) or (in_rsmg_id = 0) ) then
                                                        begin
                                                            insert into rel_sell_manufacture_group(manufacture_group_id, sell_id, prescription_id, prod_length, sub_length,
                                                            sub_measure_type, prod_prescription_length, previous)
                                                            values(:out_manufacture_group_id, :out_sell_id, :out_prescription_id ,:out_rsmg_product_length, :in_rsmg_product_sub_length,
                                                            :in_rsmg_sub_mesuare_type, :in_rsmg_prescription_length, :in_previous)
                                                            returning id
                                                            into :out_rsmg_id;
                                                            
                                                        end
                                                        else
                                                        begin
                                                            select prod_length,manufacture_group_id from rel_sell_manufacture_group where id = :in_rsmg_id
                                                            into :before_length,:before_manufacture_group_id;

                                                            update rel_sell_manufacture_group set
                                                            sell_id = :out_sell_id, manufacture_group_id = :out_manufacture_group_id, prod_length = :out_rsmg_product_length,prod_prescription_length = :in_rsmg_prescription_length, previous = :in_previous
                                                            where id = :in_rsmg_id;

                                                            out_rsmg_id = in_rsmg_id;
                                                        end

                                                        if (in_previous = 0) then
                                                        begin
                                                            update manufacture_group set prod_length = prod_length  +  :before_length
                                                            where id = :before_manufacture_group_id;
                                                            update manufacture_group set prod_length = prod_length - :out_rsmg_product_length 
                                                            where id = :out_manufacture_group_id;
                                                        end

                                                        select name from product where id = :out_product_id
                                                        into :out_product_name;

                                                        out_operation_type = 2;

                                                        suspend;
                                                    end;";
    }
}
