-- The RalreVel schema for MariaDB: one table per [Table] entity of the Security and Master modules,
-- keys from [Key] and the modules' RegistKeys, then one view per view entity. Load it into an empty database.
SET NAMES utf8mb4;

CREATE TABLE dms_file (
  allow_delete_indc varchar(1) NULL,
  allow_rename_indc varchar(1) NULL,
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  file_id bigint NOT NULL AUTO_INCREMENT,
  file_name varchar(255) NULL,
  file_path text NULL,
  file_size int NOT NULL DEFAULT 0,
  file_tag varchar(255) NULL,
  file_type varchar(255) NULL,
  is_directory_indc varchar(1) NULL,
  is_link_indc varchar(1) NULL,
  landscape_indc varchar(1) NULL,
  linked_file_id int NOT NULL DEFAULT 0,
  order_key varchar(255) NULL,
  org_file_name varchar(255) NULL,
  ower_id varchar(255) NULL,
  revision_no int NOT NULL DEFAULT 0,
  transcode_indc varchar(1) NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (file_id)
);

CREATE TABLE dms_file_delete_log (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  file_id bigint NOT NULL AUTO_INCREMENT,
  file_name varchar(255) NULL,
  file_path text NULL,
  file_size int NOT NULL DEFAULT 0,
  ower_id varchar(255) NULL,
  revision_no int NOT NULL DEFAULT 0,
  is_directory_indc varchar(1) NULL,
  is_link_indc varchar(1) NULL,
  linked_file_id int NOT NULL DEFAULT 0,
  org_file_name varchar(255) NULL,
  order_key varchar(255) NULL,
  file_tag varchar(255) NULL,
  allow_rename_indc varchar(1) NULL,
  allow_delete_indc varchar(1) NULL,
  file_type varchar(255) NULL,
  landscape_indc varchar(1) NULL,
  transcode_indc varchar(1) NULL,
  PRIMARY KEY (file_id)
);

CREATE TABLE dms_file_upload (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  file_category varchar(255) NULL,
  file_id bigint NOT NULL,
  org_file_name varchar(255) NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  upload_name varchar(255) NULL,
  PRIMARY KEY (file_id)
);

CREATE TABLE dms_file_upload_delete_log (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  file_id bigint NOT NULL,
  upload_name varchar(255) NULL,
  file_category varchar(255) NULL,
  org_file_name varchar(255) NULL,
  PRIMARY KEY (file_id)
);

CREATE TABLE dms_folder (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  folder_id bigint NOT NULL AUTO_INCREMENT,
  folder_local_name varchar(255) NULL,
  folder_name varchar(255) NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (folder_id)
);

CREATE TABLE dms_folder_delete_log (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  folder_id bigint NOT NULL AUTO_INCREMENT,
  folder_name varchar(255) NULL,
  folder_local_name varchar(255) NULL,
  PRIMARY KEY (folder_id)
);

CREATE TABLE dms_folder_map (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  folder_name_parent varchar(50) NOT NULL,
  folder_name_son varchar(50) NOT NULL,
  orderby int NOT NULL DEFAULT 0,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (folder_name_parent, folder_name_son)
);

CREATE TABLE dms_folder_map_delete_log (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  folder_name_parent varchar(50) NOT NULL,
  folder_name_son varchar(50) NOT NULL,
  orderby int NOT NULL DEFAULT 0,
  PRIMARY KEY (folder_name_parent, folder_name_son)
);

CREATE TABLE family_folder_favorite (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  folder_name varchar(50) NOT NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  user_name varchar(50) NOT NULL,
  PRIMARY KEY (folder_name, user_name)
);

CREATE TABLE family_group (
  add_indc varchar(1) NULL,
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  expire_datetime datetime NULL,
  family_local_name varchar(255) NULL,
  family_name varchar(50) NOT NULL,
  notice varchar(255) NULL,
  open_indc varchar(1) NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  valid_indc varchar(1) NULL,
  PRIMARY KEY (family_name)
);

CREATE TABLE family_group_folder (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  family_name varchar(255) NULL,
  file_path text NULL,
  folder_id bigint NOT NULL AUTO_INCREMENT,
  folder_local_name varchar(255) NULL,
  folder_name varchar(255) NULL,
  notice varchar(255) NULL,
  top_folder_name varchar(255) NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (folder_id)
);

CREATE TABLE family_group_manager (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  family_name varchar(50) NOT NULL,
  manager_indc varchar(1) NULL,
  notice varchar(255) NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  user_name varchar(50) NOT NULL,
  valid_indc varchar(1) NULL,
  PRIMARY KEY (family_name, user_name)
);

CREATE TABLE family_group_permission (
  create_indc varchar(1) NULL,
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  delete_indc varchar(1) NULL,
  family_name varchar(50) NOT NULL,
  folder_name varchar(50) NOT NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  user_name varchar(50) NOT NULL,
  PRIMARY KEY (family_name, folder_name, user_name)
);

CREATE TABLE family_person (
  alias varchar(255) NULL,
  avatar_filename varchar(255) NULL,
  bind_user_id varchar(255) NULL,
  birth_date datetime NULL,
  birth_order varchar(255) NULL,
  birth_text varchar(255) NULL,
  common_name varchar(255) NULL,
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  death_date datetime NULL,
  death_text varchar(255) NULL,
  duty varchar(255) NULL,
  education varchar(255) NULL,
  father_id varchar(255) NULL,
  gender varchar(255) NULL,
  genealogy_name varchar(255) NULL,
  graduation_status varchar(255) NULL,
  hao varchar(255) NULL,
  introduction varchar(255) NULL,
  is_bind_user varchar(255) NULL,
  live_status varchar(255) NULL,
  major varchar(255) NULL,
  marital_status varchar(255) NULL,
  mother_name varchar(255) NULL,
  person_id varchar(50) NOT NULL,
  privacy varchar(255) NULL,
  school varchar(255) NULL,
  surname varchar(255) NULL,
  title varchar(255) NULL,
  tree_id varchar(255) NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  zi varchar(255) NULL,
  PRIMARY KEY (person_id)
);

CREATE TABLE family_person_log (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  log_id bigint NOT NULL AUTO_INCREMENT,
  person_id varchar(255) NULL,
  audit_code varchar(255) NULL,
  event_actor varchar(255) NULL,
  old_value text NULL,
  new_value text NULL,
  PRIMARY KEY (log_id)
);

CREATE TABLE family_tree (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  tree_id varchar(50) NOT NULL,
  tree_name varchar(255) NULL,
  brief varchar(255) NULL,
  ancestor_person_id varchar(255) NULL,
  tree_cover_filename varchar(255) NULL,
  public_indc varchar(1) NULL,
  PRIMARY KEY (tree_id)
);

CREATE TABLE family_tree_children_map (
  children_id varchar(50) NOT NULL,
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  orderby int NOT NULL DEFAULT 0,
  person_id varchar(50) NOT NULL,
  relation_type varchar(255) NULL,
  remark text NULL,
  spouse_id varchar(255) NULL,
  tree_id varchar(50) NOT NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (tree_id, person_id, children_id)
);

CREATE TABLE family_tree_permission (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  manager_indc varchar(1) NULL,
  person_id varchar(50) NOT NULL,
  tree_id varchar(50) NOT NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  user_name varchar(50) NOT NULL,
  valid_indc varchar(1) NULL,
  PRIMARY KEY (person_id, tree_id, user_name)
);

CREATE TABLE family_tree_spouse_map (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  divorce_date datetime NULL,
  divorce_date_text varchar(255) NULL,
  is_current varchar(255) NULL,
  marry_date datetime NULL,
  marry_date_text varchar(255) NULL,
  marry_type varchar(255) NULL,
  orderby int NOT NULL DEFAULT 0,
  person_id varchar(50) NOT NULL,
  remark text NULL,
  spouse_id varchar(50) NOT NULL,
  tree_id varchar(50) NOT NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (tree_id, person_id, spouse_id)
);

CREATE TABLE locale (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  group_name varchar(50) NOT NULL,
  lang varchar(50) NOT NULL,
  name varchar(50) NOT NULL,
  value text NULL,
  order_by int NOT NULL DEFAULT 0,
  PRIMARY KEY (group_name, lang, name)
);

CREATE TABLE publish_audio (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  default_indc varchar(1) NULL,
  expire_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  notice varchar(255) NULL,
  open_indc varchar(1) NULL,
  order_by int NOT NULL DEFAULT 0,
  owner_name varchar(255) NULL,
  publish_local_name varchar(255) NULL,
  publish_name varchar(50) NOT NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (publish_name)
);

CREATE TABLE publish_audio_detail (
  author varchar(255) NULL,
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  detail_id bigint NOT NULL AUTO_INCREMENT,
  lrc text NULL,
  notice varchar(255) NULL,
  order_by int NOT NULL DEFAULT 0,
  owner_name varchar(255) NULL,
  pic varchar(255) NULL,
  publish_name varchar(255) NULL,
  title varchar(255) NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  url text NULL,
  PRIMARY KEY (detail_id)
);

CREATE TABLE publish_audio_family_group (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  family_name varchar(50) NOT NULL,
  publish_name varchar(50) NOT NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (family_name, publish_name)
);

CREATE TABLE publish_photo (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  default_indc varchar(1) NULL,
  expire_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  notice varchar(255) NULL,
  open_indc varchar(1) NULL,
  order_by int NOT NULL DEFAULT 0,
  owner_name varchar(255) NULL,
  publish_local_name varchar(255) NULL,
  publish_name varchar(50) NOT NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (publish_name)
);

CREATE TABLE publish_photo_detail (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  detail_id bigint NOT NULL AUTO_INCREMENT,
  file_name varchar(255) NULL,
  notice varchar(255) NULL,
  order_by int NOT NULL DEFAULT 0,
  owner_name varchar(255) NULL,
  publish_name varchar(255) NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (detail_id)
);

CREATE TABLE publish_photo_family_group (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  family_name varchar(50) NOT NULL,
  publish_name varchar(50) NOT NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (family_name, publish_name)
);

CREATE TABLE publish_video (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  default_indc varchar(1) NULL,
  expire_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  notice varchar(255) NULL,
  open_indc varchar(1) NULL,
  order_by int NOT NULL DEFAULT 0,
  owner_name varchar(255) NULL,
  publish_local_name varchar(255) NULL,
  publish_name varchar(50) NOT NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (publish_name)
);

CREATE TABLE publish_video_detail (
  author varchar(255) NULL,
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  detail_id bigint NOT NULL AUTO_INCREMENT,
  lrc text NULL,
  notice varchar(255) NULL,
  order_by int NOT NULL DEFAULT 0,
  owner_name varchar(255) NULL,
  pic varchar(255) NULL,
  publish_name varchar(255) NULL,
  title varchar(255) NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  url text NULL,
  PRIMARY KEY (detail_id)
);

CREATE TABLE publish_video_family_group (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  family_name varchar(50) NOT NULL,
  publish_name varchar(50) NOT NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (family_name, publish_name)
);

CREATE TABLE security_actor (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  actor_name varchar(50) NOT NULL,
  actor_local_name varchar(255) NULL,
  actor_eng_name varchar(255) NULL,
  PRIMARY KEY (actor_name)
);

CREATE TABLE security_actor_group (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  actor_name varchar(50) NOT NULL,
  group_name varchar(50) NOT NULL,
  PRIMARY KEY (actor_name, group_name)
);

CREATE TABLE security_function (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  function_name varchar(50) NOT NULL,
  function_local_name varchar(255) NULL,
  function_eng_name varchar(255) NULL,
  function_indc varchar(1) NULL,
  page_url text NULL,
  api_route varchar(255) NULL,
  icon varchar(255) NULL,
  page_name varchar(255) NULL,
  remark text NULL,
  PRIMARY KEY (function_name)
);

CREATE TABLE security_function_map (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  function_name_parent varchar(50) NOT NULL,
  function_name_son varchar(50) NOT NULL,
  orderby int NOT NULL DEFAULT 0,
  PRIMARY KEY (function_name_parent, function_name_son)
);

CREATE TABLE security_generator_number (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  generator_id int NOT NULL AUTO_INCREMENT,
  system_id varchar(255) NULL,
  subsystem_id varchar(255) NULL,
  prefix varchar(255) NULL,
  refresh_period varchar(255) NULL,
  format varchar(255) NULL,
  last_generator_date datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  next_id int NOT NULL DEFAULT 0,
  PRIMARY KEY (generator_id)
);

CREATE TABLE security_group (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  group_name varchar(50) NOT NULL,
  group_local_name varchar(255) NULL,
  group_eng_name varchar(255) NULL,
  PRIMARY KEY (group_name)
);

CREATE TABLE security_group_permission (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  group_name varchar(50) NOT NULL,
  permission_name varchar(50) NOT NULL,
  view_indc varchar(1) NULL,
  create_indc varchar(1) NULL,
  amend_indc varchar(1) NULL,
  delete_indc varchar(1) NULL,
  dependent varchar(255) NULL,
  PRIMARY KEY (group_name, permission_name)
);

CREATE TABLE security_group_permission_dependent (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  group_name varchar(50) NOT NULL,
  permission_name varchar(50) NOT NULL,
  dependent_detail_name varchar(50) NOT NULL,
  view_indc varchar(1) NULL,
  create_indc varchar(1) NULL,
  amend_indc varchar(1) NULL,
  delete_indc varchar(1) NULL,
  PRIMARY KEY (group_name, permission_name, dependent_detail_name)
);

CREATE TABLE security_help_feature (
  help_feature_id varchar(50) NOT NULL,
  help_feature_group_id varchar(255) NULL,
  icon varchar(255) NULL,
  color varchar(255) NULL,
  name varchar(255) NULL,
  description text NULL,
  sort_no int NOT NULL DEFAULT 0,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  PRIMARY KEY (help_feature_id)
);

CREATE TABLE security_help_feature_group (
  help_feature_group_id varchar(50) NOT NULL,
  group_code varchar(255) NULL,
  group_name varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  PRIMARY KEY (help_feature_group_id)
);

CREATE TABLE security_help_function (
  help_function_id varchar(50) NOT NULL,
  function_name varchar(255) NULL,
  intro text NULL,
  enabled_indc varchar(1) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  PRIMARY KEY (help_function_id)
);

CREATE TABLE security_help_function_feature (
  help_function_feature_id varchar(50) NOT NULL,
  function_name varchar(255) NULL,
  group_code varchar(255) NULL,
  sort_no int NOT NULL DEFAULT 0,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  PRIMARY KEY (help_function_feature_id)
);

CREATE TABLE security_help_step (
  help_step_id varchar(50) NOT NULL,
  help_function_id varchar(255) NULL,
  step_no int NOT NULL DEFAULT 0,
  title varchar(255) NULL,
  description text NULL,
  tips text NULL,
  icon varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  PRIMARY KEY (help_step_id)
);

CREATE TABLE security_lock (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  entity_name varchar(50) NOT NULL,
  pkey_id varchar(50) NOT NULL,
  locked_by_actor varchar(50) NOT NULL,
  PRIMARY KEY (entity_name, pkey_id, locked_by_actor)
);

CREATE TABLE security_master (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  master_category varchar(50) NOT NULL,
  master_subcategory varchar(50) NOT NULL,
  master_code_item varchar(50) NOT NULL,
  local_description text NULL,
  eng_description text NULL,
  value text NULL,
  order_by int NOT NULL DEFAULT 0,
  valid_indc varchar(1) NULL,
  remark text NULL,
  PRIMARY KEY (master_category, master_subcategory, master_code_item)
);

CREATE TABLE security_permission (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  permission_name varchar(50) NOT NULL,
  dependent varchar(255) NULL,
  description text NULL,
  delegate_indc varchar(1) NULL,
  PRIMARY KEY (permission_name)
);

CREATE TABLE security_permission_dependent (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  permission_name varchar(50) NOT NULL,
  dependent varchar(255) NULL,
  dependent_detail_name varchar(50) NOT NULL,
  dependent_detail_description text NULL,
  PRIMARY KEY (permission_name, dependent_detail_name)
);

CREATE TABLE security_permission_function_map (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  permission_name varchar(50) NOT NULL,
  function_name varchar(50) NOT NULL,
  PRIMARY KEY (permission_name, function_name)
);

CREATE TABLE security_schedule_task_queue (
  created_by varchar(255) NULL,
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  document_id varchar(255) NULL,
  queue_id int NOT NULL AUTO_INCREMENT,
  task_id varchar(255) NULL,
  task_param text NULL,
  updated_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (queue_id)
);

CREATE TABLE security_table_description (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  description_id int NOT NULL AUTO_INCREMENT,
  table_name varchar(255) NULL,
  field_name varchar(255) NULL,
  description text NULL,
  PRIMARY KEY (description_id)
);

CREATE TABLE security_user (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  user_name varchar(50) NOT NULL,
  user_local_name varchar(255) NULL,
  user_eng_name varchar(255) NULL,
  company_name varchar(255) NULL,
  industry varchar(255) NULL,
  user_password varchar(255) NULL,
  user_mobile varchar(255) NULL,
  user_address varchar(255) NULL,
  postcode varchar(255) NULL,
  community int NOT NULL DEFAULT 0,
  user_grade int NOT NULL DEFAULT 0,
  user_type varchar(255) NULL,
  user_wechat_account varchar(255) NULL,
  user_alipay_account varchar(255) NULL,
  user_alipay_account_img_path text NULL,
  user_wechat_account_img_path text NULL,
  user_icon_img_path text NULL,
  user_accounts_expire_datetime datetime NULL,
  user_is_valid_indc varchar(1) NULL,
  is_forece_change_password_indc varchar(1) NULL,
  is_accounts_locked_indc varchar(1) NULL,
  accounts_locked_datetime datetime NULL,
  user_remark text NULL,
  welcome_page varchar(255) NULL,
  user_type_end_datetime datetime NULL,
  room_name varchar(255) NULL,
  last_login_datetime datetime NULL,
  error_login_count int NOT NULL DEFAULT 0,
  biometric_credential_id varchar(255) NULL,
  biometric_public_key text NULL,
  biometric_counter int NOT NULL DEFAULT 0,
  biometric_device_name varchar(255) NULL,
  biometric_enrolled_at datetime NULL,
  biometric_last_used_at datetime NULL,
  PRIMARY KEY (user_name)
);

CREATE TABLE security_user_actor (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  user_name varchar(50) NOT NULL,
  actor_name varchar(50) NOT NULL,
  PRIMARY KEY (user_name, actor_name)
);

CREATE TABLE security_user_delegated_permission (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  user_name varchar(50) NOT NULL,
  delegated_by_user varchar(50) NOT NULL,
  permission_name varchar(50) NOT NULL,
  start_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  end_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (user_name, delegated_by_user, permission_name)
);

CREATE TABLE security_user_login_log (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  login_log_id bigint NOT NULL AUTO_INCREMENT,
  user_name varchar(255) NULL,
  agent_user_name text NULL,
  ip_address varchar(255) NULL,
  PRIMARY KEY (login_log_id)
);

CREATE TABLE security_user_preference (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  username varchar(50) NOT NULL,
  preference_key varchar(50) NOT NULL,
  preference text NULL,
  PRIMARY KEY (username, preference_key)
);

CREATE TABLE security_user_web_login (
  session_id varchar(50) NOT NULL,
  username varchar(50) NOT NULL,
  host_ip varchar(255) NULL,
  host_user_agent text NULL,
  login_time datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  logout_time datetime NULL,
  refresh_token text NULL,
  refresh_token_refreshed_time datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (session_id, username)
);

CREATE TABLE security_user_web_page_preference (
  created_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  created_by varchar(255) NULL,
  updated_datetime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  updated_by varchar(255) NULL,
  username varchar(50) NOT NULL,
  preference_key varchar(50) NOT NULL,
  profile_name varchar(50) NOT NULL,
  preference text NULL,
  default_indc varchar(1) NULL,
  PRIMARY KEY (username, preference_key, profile_name)
);

-- Integer typing: columns read as C# long are bigint (CAST(x AS SIGNED) of a bigint source, or
-- FLOOR(CAST(x AS DECIMAL(18,0))) for small values, since CAST(<int expr> AS SIGNED) stays int);
-- columns read as C# int are int-typed expressions (literals, CASE of literals, int table columns,
-- or FLOOR(CAST(x AS DECIMAL(9,0))), which MariaDB types as int).

-- ---------------------------------------------------------------------------------------------
-- Schema metadata (current database only: DATABASE() is evaluated when the view is queried)
-- ---------------------------------------------------------------------------------------------

-- One row per primary-key column of each table in the current database.
CREATE OR REPLACE VIEW sys_table_pkey_view AS
SELECT
    k.TABLE_SCHEMA     AS table_qualifier,
    k.TABLE_SCHEMA     AS table_owner,
    k.TABLE_NAME       AS table_name,
    k.COLUMN_NAME      AS column_name,
    k.CONSTRAINT_NAME  AS pk_name,
    1                  AS pk
FROM information_schema.KEY_COLUMN_USAGE k
WHERE k.TABLE_SCHEMA = DATABASE()
  AND k.CONSTRAINT_NAME = 'PRIMARY';

-- One row per column of each table in the current database.
CREATE OR REPLACE VIEW sys_table_schema_view AS
SELECT
    c.TABLE_NAME  AS table_name,
    c.COLUMN_NAME AS field_name,
    c.DATA_TYPE   AS type_name,
    CASE
        WHEN c.DATA_TYPE IN ('char', 'varchar', 'tinytext', 'text', 'mediumtext', 'longtext',
                             'enum', 'set', 'json') THEN 'string'
        WHEN c.DATA_TYPE = 'tinyint' AND c.COLUMN_TYPE LIKE 'tinyint(1)%' THEN 'bool'
        WHEN c.DATA_TYPE = 'bit' THEN 'bool'
        WHEN c.DATA_TYPE = 'tinyint' THEN 'byte'
        WHEN c.DATA_TYPE = 'smallint' THEN 'short'
        WHEN c.DATA_TYPE IN ('mediumint', 'int', 'integer', 'year') THEN 'int'
        WHEN c.DATA_TYPE = 'bigint' THEN 'long'
        WHEN c.DATA_TYPE IN ('decimal', 'numeric') THEN 'decimal'
        WHEN c.DATA_TYPE = 'double' THEN 'double'
        WHEN c.DATA_TYPE = 'float' THEN 'float'
        WHEN c.DATA_TYPE IN ('date', 'datetime', 'timestamp') THEN 'DateTime'
        WHEN c.DATA_TYPE = 'time' THEN 'TimeSpan'
        WHEN c.DATA_TYPE IN ('binary', 'varbinary', 'tinyblob', 'blob', 'mediumblob', 'longblob')
            THEN 'byte[]'
        ELSE 'object'
    END AS type_of_name,
    CAST(COALESCE(c.CHARACTER_MAXIMUM_LENGTH, c.NUMERIC_PRECISION, 0) AS SIGNED) AS max_length,
    CAST(COALESCE(c.NUMERIC_SCALE, 0) AS DECIMAL(20,0)) AS scale,
    c.IS_NULLABLE    AS is_null_able,
    NULLIF(c.COLUMN_DEFAULT, 'NULL') AS field_default_value,
    c.COLUMN_TYPE    AS xtype,
    0                AS find_by,
    0                AS operation,
    FLOOR(CAST(CASE WHEN k.column_name IS NULL THEN 0 ELSE 1 END AS DECIMAL(18,0))) AS pk,
    k.pk_name        AS pk_name,
    FLOOR(CAST(CASE WHEN c.EXTRA LIKE '%auto_increment%' THEN 1 ELSE 0 END AS DECIMAL(18,0))) AS is_identity,
    CAST(c.ORDINAL_POSITION AS SIGNED) AS colid
FROM information_schema.COLUMNS c
LEFT JOIN sys_table_pkey_view k
       ON k.table_name = c.TABLE_NAME
      AND k.column_name = c.COLUMN_NAME
WHERE c.TABLE_SCHEMA = DATABASE();

-- Every column of the schema view with its maintained description, if any (description_id 0
-- when none). Same columns as sys_table_schema_view, but the entity reads the numbers as int.
CREATE OR REPLACE VIEW security_table_description_view AS
SELECT
    s.table_name,
    s.field_name,
    s.type_name,
    s.type_of_name,
    FLOOR(CAST(LEAST(s.max_length, 999999999) AS DECIMAL(9,0))) AS max_length,
    FLOOR(CAST(LEAST(s.scale, 999999999) AS DECIMAL(9,0)))      AS scale,
    s.is_null_able,
    s.field_default_value,
    s.xtype,
    s.find_by,
    s.operation,
    CASE WHEN s.pk = 1 THEN 1 ELSE 0 END          AS pk,
    s.pk_name,
    CASE WHEN s.is_identity = 1 THEN 1 ELSE 0 END AS is_identity,
    FLOOR(CAST(LEAST(s.colid, 999999999) AS DECIMAL(9,0)))      AS colid,
    d.description,
    COALESCE(d.description_id, 0) AS description_id
FROM sys_table_schema_view s
LEFT JOIN security_table_description d
       ON d.table_name = s.table_name
      AND d.field_name = s.field_name;

-- ---------------------------------------------------------------------------------------------
-- Security module
-- ---------------------------------------------------------------------------------------------

-- A single row: the latest update time of each cached security table.
CREATE OR REPLACE VIEW security_initializer_tick_view AS
SELECT
    (SELECT MAX(updated_datetime) FROM security_actor)                      AS security_actor_upd,
    (SELECT MAX(updated_datetime) FROM security_actor_group)                AS security_actor_group_upd,
    (SELECT MAX(updated_datetime) FROM security_function)                   AS security_function_upd,
    (SELECT MAX(updated_datetime) FROM security_function_map)               AS security_function_map_upd,
    CAST(NULL AS DATETIME)                                                  AS product_upd,
    (SELECT MAX(updated_datetime) FROM security_group_permission)           AS security_group_permission_upd,
    (SELECT MAX(updated_datetime) FROM security_group_permission_dependent) AS security_group_permission_dependent_upd,
    (SELECT MAX(updated_datetime) FROM security_master)                     AS security_master_upd,
    (SELECT MAX(updated_datetime) FROM security_permission)                 AS security_permission_upd,
    (SELECT MAX(updated_datetime) FROM security_permission_dependent)       AS security_permission_dependent_upd,
    (SELECT MAX(updated_datetime) FROM security_user)                       AS security_user_upd,
    (SELECT MAX(updated_datetime) FROM security_user_actor)                 AS security_user_actor_upd;

-- Actor-group links with both local names.
CREATE OR REPLACE VIEW security_actor_group_view AS
SELECT
    ag.actor_name,
    a.actor_local_name,
    ag.group_name,
    g.group_local_name
FROM security_actor_group ag
LEFT JOIN security_actor a ON a.actor_name = ag.actor_name
LEFT JOIN security_group g ON g.group_name = ag.group_name;

-- Parent/child function links with the names of both functions and the child's page.
CREATE OR REPLACE VIEW security_function_map_view AS
SELECT
    m.orderby,
    m.function_name_parent AS parent_function_name,
    p.function_local_name  AS parent_function_local_name,
    m.function_name_son    AS son_function_name,
    s.function_local_name  AS son_function_local_name,
    s.page_name            AS son_page_name
FROM security_function_map m
LEFT JOIN security_function p ON p.function_name = m.function_name_parent
LEFT JOIN security_function s ON s.function_name = m.function_name_son;

-- Each group's rights on a permission, with the permission's description.
CREATE OR REPLACE VIEW security_group_permission_view AS
SELECT
    gp.group_name,
    gp.permission_name,
    gp.view_indc,
    gp.create_indc,
    gp.amend_indc,
    gp.delete_indc,
    gp.dependent,
    p.description AS permission_description
FROM security_group_permission gp
LEFT JOIN security_permission p ON p.permission_name = gp.permission_name;

-- Each group's rights on a dependent detail of a permission, with both descriptions.
CREATE OR REPLACE VIEW security_group_permission_dependent_view AS
SELECT
    gpd.group_name,
    gpd.permission_name,
    gpd.view_indc,
    gpd.create_indc,
    gpd.amend_indc,
    gpd.delete_indc,
    gpd.dependent_detail_name,
    p.description                   AS permission_description,
    pd.dependent_detail_description AS dependent_detail_description,
    COALESCE(pd.dependent, p.dependent) AS dependent
FROM security_group_permission_dependent gpd
LEFT JOIN security_permission p
       ON p.permission_name = gpd.permission_name
LEFT JOIN security_permission_dependent pd
       ON pd.permission_name = gpd.permission_name
      AND pd.dependent_detail_name = gpd.dependent_detail_name;

-- Permission-to-function links with the function's page name.
CREATE OR REPLACE VIEW security_permission_function_map_view AS
SELECT
    m.permission_name,
    m.function_name,
    f.page_name
FROM security_permission_function_map m
LEFT JOIN security_function f ON f.function_name = m.function_name;

-- Permissions with the function(s) they are mapped to (function_name NULL when unmapped).
CREATE OR REPLACE VIEW security_permission_view AS
SELECT
    p.permission_name,
    m.function_name,
    p.description,
    p.created_datetime,
    p.dependent
FROM security_permission p
LEFT JOIN security_permission_function_map m ON m.permission_name = p.permission_name;

-- User-actor links with the user's and the actor's names (one row per link).
CREATE OR REPLACE VIEW security_user_actor_view AS
SELECT
    ua.user_name,
    u.user_local_name,
    u.user_mobile,
    ua.actor_name,
    a.actor_local_name
FROM security_user_actor ua
LEFT JOIN security_user u  ON u.user_name = ua.user_name
LEFT JOIN security_actor a ON a.actor_name = ua.actor_name;

-- Every user, once per actor (actor columns NULL for a user with no actor).
CREATE OR REPLACE VIEW security_user_view AS
SELECT
    u.user_name,
    u.user_local_name,
    u.user_mobile,
    u.welcome_page,
    ua.actor_name,
    a.actor_local_name
FROM security_user u
LEFT JOIN security_user_actor ua ON ua.user_name = u.user_name
LEFT JOIN security_actor a       ON a.actor_name = ua.actor_name;

-- ---------------------------------------------------------------------------------------------
-- Master module: file drive
-- ---------------------------------------------------------------------------------------------

-- Uploaded drive entries (one per dms_file_upload row) with the file data and the local name of
-- the folder holding them. url is filled in by DmsFileService (FileTypePolicy.PackUrl).
CREATE OR REPLACE VIEW dms_file_upload_view AS
SELECT
    f.allow_delete_indc,
    f.allow_rename_indc,
    u.created_by,
    u.created_datetime,
    u.file_category,
    u.file_id,
    f.file_name,
    f.file_path,
    f.file_size,
    f.file_tag,
    f.file_type,
    fo.folder_local_name,
    f.is_directory_indc,
    f.is_link_indc,
    f.landscape_indc,
    f.linked_file_id,
    f.order_key,
    COALESCE(u.org_file_name, f.org_file_name) AS org_file_name,
    f.ower_id,
    f.revision_no,
    f.transcode_indc,
    u.upload_name,
    CAST(NULL AS CHAR(2000)) AS url
FROM dms_file_upload u
JOIN dms_file f        ON f.file_id = u.file_id
LEFT JOIN dms_folder fo ON fo.folder_name = f.file_path;

-- The same for the recycle bin (delete-log tables).
CREATE OR REPLACE VIEW dms_file_upload_delete_log_view AS
SELECT
    u.created_datetime,
    u.created_by,
    u.file_id,
    u.upload_name,
    u.file_category,
    COALESCE(u.org_file_name, f.org_file_name) AS org_file_name,
    f.file_name,
    f.file_path,
    fo.folder_local_name,
    f.file_size,
    f.ower_id,
    f.revision_no,
    f.is_directory_indc,
    f.is_link_indc,
    f.linked_file_id,
    f.order_key,
    f.file_tag,
    f.allow_rename_indc,
    f.allow_delete_indc,
    f.file_type,
    f.landscape_indc,
    f.transcode_indc,
    CAST(NULL AS CHAR(2000)) AS url
FROM dms_file_upload_delete_log u
JOIN dms_file_delete_log f          ON f.file_id = u.file_id
LEFT JOIN dms_folder_delete_log fo  ON fo.folder_name = f.file_path;

-- Drive entries that live in a family's space: at the family root (file_path = family_name) or
-- inside a family group folder. For a directory, folder_* describe the directory itself (the
-- family group folder it is); for a file, the folder that holds it. permission_indc and
-- favorite_indc depend on the signed-in user, so they are 'N' here and DmsFileService sets them
-- to 'Y' per user; url is filled in by the service too.
CREATE OR REPLACE VIEW family_dms_file_view AS
SELECT
    f.allow_delete_indc,
    f.allow_rename_indc,
    f.created_by,
    f.created_datetime,
    COALESCE(sg.family_name, pg.family_name, fg.family_name) AS family_name,
    'N' AS favorite_indc,
    u.file_category,
    f.file_id,
    f.file_name,
    f.file_path,
    f.file_size,
    f.file_tag,
    f.file_type,
    CASE WHEN f.is_directory_indc = 'Y'
         THEN COALESCE(sg.folder_local_name, u.org_file_name, f.org_file_name)
         ELSE COALESCE(pg.folder_local_name, fg.family_local_name)
    END AS folder_local_name,
    CASE WHEN f.is_directory_indc = 'Y' THEN f.file_name ELSE f.file_path END AS folder_name,
    f.is_directory_indc,
    f.is_link_indc,
    f.landscape_indc,
    f.linked_file_id,
    CASE WHEN f.is_directory_indc = 'Y' THEN sg.notice
         ELSE COALESCE(pg.notice, fg.notice)
    END AS notice,
    f.order_key,
    COALESCE(u.org_file_name, f.org_file_name) AS org_file_name,
    f.ower_id,
    'N' AS permission_indc,
    f.revision_no,
    COALESCE(sg.top_folder_name, pg.top_folder_name) AS top_folder_name,
    f.transcode_indc,
    CAST(NULL AS CHAR(2000)) AS url
FROM dms_file f
LEFT JOIN dms_file_upload u      ON u.file_id = f.file_id
LEFT JOIN family_group_folder sg ON f.is_directory_indc = 'Y' AND sg.folder_name = f.file_name
LEFT JOIN family_group_folder pg ON pg.folder_name = f.file_path
LEFT JOIN family_group fg        ON fg.family_name = f.file_path
WHERE sg.folder_id IS NOT NULL
   OR pg.folder_id IS NOT NULL
   OR fg.family_name IS NOT NULL;

-- ---------------------------------------------------------------------------------------------
-- Master module: family groups
-- ---------------------------------------------------------------------------------------------

-- A user's favourite family folders, with the folder's family and top folder names.
CREATE OR REPLACE VIEW family_folder_favorite_view AS
SELECT
    g.family_local_name,
    f.family_name,
    f.folder_local_name,
    ff.folder_name,
    f.notice,
    t.folder_local_name AS top_folder_local_name,
    f.top_folder_name,
    ff.user_name
FROM family_folder_favorite ff
LEFT JOIN family_group_folder f ON f.folder_name = ff.folder_name
LEFT JOIN family_group g        ON g.family_name = f.family_name
LEFT JOIN family_group_folder t ON t.folder_name = f.top_folder_name
                               AND t.family_name = f.family_name;

-- Family group members (valid_indc 'Y') and join requests (valid_indc 'N'), with names.
CREATE OR REPLACE VIEW family_group_manager_user_view AS
SELECT
    g.family_local_name,
    m.family_name,
    m.manager_indc,
    u.user_local_name,
    m.user_name,
    m.valid_indc
FROM family_group_manager m
LEFT JOIN family_group g  ON g.family_name = m.family_name
LEFT JOIN security_user u ON u.user_name = m.user_name;

-- Which user holds a permission on which family folder, with the folder's data.
CREATE OR REPLACE VIEW family_group_permission_user_folder_view AS
SELECT
    p.family_name,
    f.file_path,
    f.folder_local_name,
    p.folder_name,
    f.notice,
    u.user_local_name,
    p.user_name
FROM family_group_permission p
LEFT JOIN security_user u       ON u.user_name = p.user_name
LEFT JOIN family_group_folder f ON f.folder_name = p.folder_name
                               AND f.family_name = p.family_name;

-- ---------------------------------------------------------------------------------------------
-- Master module: family trees
-- ---------------------------------------------------------------------------------------------

-- Parent-child links with the names of the parent (person_id) and the child (children_id).
CREATE OR REPLACE VIEW family_tree_children_map_view AS
SELECT
    ch.common_name    AS children_common_name,
    ch.genealogy_name AS children_genealogy_name,
    c.children_id,
    ch.surname        AS children_surname,
    p.common_name,
    p.gender,
    p.genealogy_name,
    c.orderby,
    c.person_id,
    c.relation_type,
    c.remark,
    c.spouse_id,
    p.surname,
    c.tree_id
FROM family_tree_children_map c
LEFT JOIN family_person p  ON p.person_id = c.person_id
LEFT JOIN family_person ch ON ch.person_id = c.children_id;

-- Who may edit which member of a tree (valid_indc 'N' = request not yet approved).
CREATE OR REPLACE VIEW family_tree_permission_user_view AS
SELECT
    tp.created_datetime,
    tp.manager_indc,
    tp.person_id,
    p.common_name AS person_local_name,
    tp.tree_id,
    u.user_local_name,
    tp.user_name,
    tp.valid_indc
FROM family_tree_permission tp
LEFT JOIN family_person p ON p.person_id = tp.person_id
LEFT JOIN security_user u ON u.user_name = tp.user_name;

-- Marriages with the names of the person (person_id) and the spouse (spouse_id).
CREATE OR REPLACE VIEW family_tree_spouse_map_view AS
SELECT
    p.common_name,
    s.divorce_date,
    s.divorce_date_text,
    p.gender,
    p.genealogy_name,
    s.is_current,
    s.marry_date,
    s.marry_date_text,
    s.marry_type,
    s.orderby,
    s.person_id,
    s.remark,
    sp.common_name    AS spouse_common_name,
    sp.genealogy_name AS spouse_genealogy_name,
    s.spouse_id,
    sp.surname        AS spouse_surname,
    p.surname,
    s.tree_id
FROM family_tree_spouse_map s
LEFT JOIN family_person p  ON p.person_id = s.person_id
LEFT JOIN family_person sp ON sp.person_id = s.spouse_id;

-- Trees with their ancestor's names.
CREATE OR REPLACE VIEW family_tree_view AS
SELECT
    t.ancestor_person_id,
    t.brief,
    p.common_name,
    p.genealogy_name,
    t.public_indc,
    p.surname,
    t.tree_id,
    t.tree_name
FROM family_tree t
LEFT JOIN family_person p ON p.person_id = t.ancestor_person_id;
