-- The log database Prawn.1.accdb: its tables and reference rows.
-- Types are the Access ones the Access-engine stand-in (stubs/) returns: INTEGER primary key = AutoNumber,
-- LONG = Long Integer, DATETIME = Date/Time, YESNO = Yes/No, SINGLE, DOUBLE, TEXT.
-- Run with: sqlite3 <file> < src/Prawn.sql

create table [Set] (
    [set_id] INTEGER primary key autoincrement,
    [set_date] DATETIME,
    [set_string] LONG,
    [set_latitude] TEXT(20),
    [set_longitude] TEXT(20),
    [set_sub_area] TEXT(10),
    [set_comment] TEXT,
    [set_fishing_year] LONG,
    [set_assigned] YESNO default 0,
    [set_record_type] TEXT(20));

create table [Haul] (
    [haul_id] INTEGER primary key autoincrement,
    [haul_date] DATETIME,
    [haul_string] LONG,
    [haul_latitude] TEXT(20),
    [haul_longitude] TEXT(20),
    [haul_sub_area] TEXT(10),
    [haul_min_depth] LONG,
    [haul_max_depth] LONG,
    [haul_num_traps] LONG,
    [haul_soak_time] LONG,
    [haul_wgt_unit_catch] TEXT(3),
    [haul_wgt_pr] LONG,
    [haul_wgt_med_pr] LONG,
    [haul_wgt_lg_pr] LONG,
    [haul_wgt_xl_pr] LONG,
    [haul_wgt_jum_pr] LONG,
    [haul_wgt_sjm_pr] LONG,
    [haul_wgt_coonstripe] LONG,
    [haul_wgt_humpback] LONG,
    [haul_oct_num_rel] LONG,
    [haul_oct_wgt_rel] TEXT(10),
    [haul_oct_num_kpt] LONG,
    [haul_oct_wgt_kpt] TEXT(10),
    [haul_wgt_unit_octopus] TEXT(3),
    [haul_num_tunnel_1] LONG,
    [haul_num_traps_1] LONG,
    [haul_trap_type_1] TEXT(2),
    [haul_num_tunnel_2] LONG,
    [haul_num_traps_2] LONG,
    [haul_trap_type_2] TEXT(2),
    [haul_num_tunnel_3] LONG,
    [haul_num_traps_3] LONG,
    [haul_trap_type_3] TEXT(2),
    [haul_vn] LONG,
    [haul_fin] LONG,
    [haul_remark] TEXT,
    [haul_set_id] LONG,
    [haul_set_date] DATETIME,
    [haul_set_string] LONG,
    [haul_set_latitude] TEXT(20),
    [haul_set_longitude] TEXT(20),
    [haul_fishing_year] LONG,
    [haul_record_type] TEXT(20));

-- One row, written by JotDbLogDefault.Create on the first run.
create table [Default] (
    [default_vrn] LONG,
    [default_fin] LONG,
    [default_weight_unit_catch] TEXT(3),
    [default_weight_unit_octopus] TEXT(3),
    [default_soak_time] LONG,
    [default_min_depth] LONG,
    [default_max_depth] LONG,
    [default_num_traps] LONG,
    [default_num_traps_1] LONG,
    [default_num_traps_2] LONG,
    [default_num_traps_3] LONG,
    [default_num_tunnel_1] LONG,
    [default_num_tunnel_2] LONG,
    [default_num_tunnel_3] LONG,
    [default_trap_type_1] TEXT(2),
    [default_trap_type_2] TEXT(2),
    [default_trap_type_3] TEXT(2),
    [default_time_zone] TEXT(100),
    [default_lat_long_format] TEXT(50),
    [default_fishing_year] LONG);

create table [Notice] (
    [notice_id] INTEGER primary key autoincrement,
    [notice_date] DATETIME,
    [notice] TEXT);

create table [Disclaimer] (
    [disclaimer] TEXT);

insert into [Disclaimer] ([disclaimer]) values ('Disclaimer: The closure notices are provided in good faith for the interest and convenience of the fisher. Harbourline Systems Inc. makes no representations as to, and does not warrant, the accuracy or completeness of any electronic data; you should confirm all information before making any decisions based on it.');

create table [Trap] (
    [trap_id] INTEGER primary key autoincrement,
    [trap_code] TEXT(2),
    [trap_name] TEXT(50),
    [trap_type] TEXT(50),
    [trap_rings] LONG,
    [trap_frame] TEXT(50),
    [trap_mesh] TEXT(50),
    [trap_bottom_ring_diameter] DOUBLE,
    [trap_top_ring_diameter] DOUBLE,
    [trap_height] DOUBLE,
    [trap_length] DOUBLE,
    [trap_width] DOUBLE,
    [trap_tunnels] LONG,
    [trap_order] LONG);

-- Sample trap types (sizes in inches).
insert into [Trap] ([trap_code], [trap_name], [trap_type], [trap_rings], [trap_frame], [trap_mesh], [trap_bottom_ring_diameter], [trap_top_ring_diameter], [trap_height], [trap_length], [trap_width], [trap_tunnels], [trap_order]) values
    ('01', 'Round', 'Collapsible', 3, 'Steel ring', '7/8 in', 36, 24, 18, null, null, 3, 1),
    ('02', 'Square', 'Rigid', null, 'Steel frame', '7/8 in', null, null, 14, 24, 24, 4, 2),
    ('03', 'Rectangular', 'Nesting', null, 'Plastic', '1 in', null, null, 12, 30, 20, 2, 3);

create table [Weight] (
    [unit_id] INTEGER primary key autoincrement,
    [unit_code] TEXT(3),
    [unit_description] TEXT(20));

insert into [Weight] ([unit_code], [unit_description]) values ('LB', 'Pound'), ('KG', 'Kilogram');

-- One row: the database version the program expects (JotDbLog.VERSION).
create table [Version] (
    [version] TEXT(10));

insert into [Version] ([version]) values ('1');

-- Management sub-areas: each a polygon of points in pointOrder.
create table [MgntArea] (
    [id] INTEGER primary key autoincrement,
    [area] SINGLE,
    [subArea] TEXT(10));

create table [MgntAreaPoint] (
    [id] INTEGER primary key autoincrement,
    [latitude] DOUBLE,
    [longitude] DOUBLE);

create table [MgntAreaMap] (
    [id] INTEGER primary key autoincrement,
    [mgntAreaId] LONG,
    [pointOrder] LONG,
    [mgntAreaPointId] LONG);

-- SAMPLE SHAPES, NOT OFFICIAL BOUNDARIES: rough polygons around Howe Sound and the Strait of Georgia,
-- only so that positions there find a sub-area. Use the official DFO sub-area boundaries for real fishing.
insert into [MgntArea] ([id], [area], [subArea]) values
    (1, 28, '28-1'),
    (2, 28, '28-2'),
    (3, 28, '28-3'),
    (4, 29, '29-3');

insert into [MgntAreaPoint] ([id], [latitude], [longitude]) values
    -- 28-1: upper Howe Sound
    (1, 49.55, -123.30),
    (2, 49.70, -123.30),
    (3, 49.70, -123.15),
    (4, 49.55, -123.15),
    -- 28-2: middle Howe Sound, west side slanted
    (5, 49.40, -123.45),
    (6, 49.55, -123.35),
    (7, 49.55, -123.20),
    (8, 49.40, -123.20),
    -- 28-3: mouth of Howe Sound
    (9, 49.30, -123.50),
    (10, 49.40, -123.50),
    (11, 49.40, -123.20),
    (12, 49.30, -123.25),
    -- 29-3: Strait of Georgia off the Fraser River
    (13, 49.00, -123.60),
    (14, 49.30, -123.60),
    (15, 49.30, -123.25),
    (16, 49.00, -123.20);

insert into [MgntAreaMap] ([mgntAreaId], [pointOrder], [mgntAreaPointId]) values
    (1, 1, 1), (1, 2, 2), (1, 3, 3), (1, 4, 4),
    (2, 1, 5), (2, 2, 6), (2, 3, 7), (2, 4, 8),
    (3, 1, 9), (3, 2, 10), (3, 3, 11), (3, 4, 12),
    (4, 1, 13), (4, 2, 14), (4, 3, 15), (4, 4, 16);
